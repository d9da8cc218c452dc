using System;
using Defiance;
using UnityEngine;

namespace Obnebex
{
	/// <summary>
	/// Class holding types and methods that can be used by the Defiance save system. Keeps calls to main project classes in one place.
	/// </summary>
	public class SaveSystemUtility
	{
		/// <summary>
		/// Runs body while condition holds, at most maxIterations times. onLimitReached, if given, runs when the limit stops the loop.
		/// </summary>
		public static void While(Func<bool> condition, Action body, int maxIterations, Action onLimitReached)
		{
			for (var i = 0; condition (); i++) {
				// The limit is checked only while the condition still holds, so body runs at most
				// maxIterations times. With 0 it never runs, and onLimitReached fires if the
				// condition starts true.
				if (i == maxIterations) {
					onLimitReached?.Invoke ();
					return;
				}
				body ();
			}
		}
	}
}
