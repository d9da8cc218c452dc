using System;
using UnityEngine;

namespace Defiance
{
	public enum ProcessTag
	{
		FileIO,
		Save
	}

	public enum ErrorSeverity
	{
		Mild
	}

	/// <summary>
	/// Logs the project's errors through Unity's Debug, with the process they happened in.
	/// </summary>
	public static class DLogger
	{
		/// <summary>
		/// Runs the action. An exception is logged with the description and the tag, and not rethrown.
		/// </summary>
		/// <param name="describe">Tells what the action was doing, e.g. "creating a save file at path"</param>
		public static void TryCatchHelper(Action action, Func<string> describe, ProcessTag tag)
		{
			try {
				action ();
			}
			catch (Exception e) {
				Debug.LogError ($"[{tag}] Error while {describe ()}: {e}");
			}
		}

		public static void Error(int code, string message, ErrorSeverity severity, ProcessTag tag)
		{
			Debug.LogError ($"[{tag}] Error {code} ({severity}): {message}");
		}
	}
}
