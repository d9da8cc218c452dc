// Stand-in for the Unity engine, which can't run here: only the UnityEngine members the save system calls.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// A real folder on this machine. May be pointed elsewhere before the first save pack is made.
		/// </summary>
		public static string persistentDataPath { get; set; } = Directory.CreateDirectory (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "unity3d", "Defiance")).FullName;

		/// <summary>
		/// False, as in a player build.
		/// </summary>
		public static bool isEditor { get; set; }
	}

	public static class Debug
	{
		public static void LogError(object message) => Console.Error.WriteLine (message);
	}

	public sealed class ExecuteAlwaysAttribute : Attribute
	{
	}
}
