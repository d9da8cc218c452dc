/*
 * Holds five constant menu path strings for save system test actions, all under one shared prefix.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

using System.IO.Compression;

namespace Defiance.SaveSystem
{
	public class SaveSystemDevMenu
	{
		/// <summary>
		/// Each value is a full slash-separated path, not just a label.
		/// </summary>
		public const string
			TestSpecificCase = "Obnebex/Save System/Specific Test Case (Edit in SaveSystem.cs)",
			TestZipping =      "Obnebex/Save System/Test Zipping Save Folder",
			TestLoading =      "Obnebex/Save System/Test Loading Game Data",
			TestResaving =     "Obnebex/Save System/Test Resaving Game Data",
			DeleteSaveFile =   "Obnebex/Save System/Delete Primary Save File";
	}
}
