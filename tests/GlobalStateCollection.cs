using System;
using System.IO;
using Xunit;

namespace Defiance.Tests
{
	/// <summary>
	/// Tests that change the current directory, Application.isEditor or Console.Error run alone.
	/// </summary>
	[CollectionDefinition (Name, DisableParallelization = true)]
	public class GlobalStateCollection
	{
		public const string Name = "Global state";

		/// <summary>
		/// Runs the action and returns what it logged through UnityEngine.Debug.
		/// </summary>
		public static string Logged(Action action)
		{
			var original = Console.Error;
			var log = new StringWriter ();
			Console.SetError (log);
			try {
				action ();
			}
			finally {
				Console.SetError (original);
			}
			return log.ToString ();
		}
	}
}
