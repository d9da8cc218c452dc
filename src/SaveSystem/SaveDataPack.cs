using System.IO;

using UnityEngine;
using System.Text.RegularExpressions;

namespace Defiance.SaveSystem
{
	/// <summary>
	/// This is the base for a save stored under ParentPath. Subclasses decide whether a pack is a
	/// folder or a single file and how assets are kept.
	/// </summary>
	public abstract class SaveDataPack
	{
		public abstract string ParentPath { get; }
		
		/// <summary>
		/// Location of the pack. Consists of savePath + packName
		/// </summary>
		public string PackPath => ParentPath + packName; 
		
		/// <summary>
		/// Name of save file or save folder
		/// </summary>
		public string				packName;
		
		/// <summary>
		/// Whether renaming the save pack merges it into an existing pack of the new name (smart replace):
		/// the original save pack is the filter: the existing pack's files that it lacks are deleted, and its own files overwrite or move in.
		/// When false, an existing pack of the new name is replaced whole.
		/// </summary>
		public bool					isUsingSmartReplace;
		
		/// <summary>
		/// Initializes a new instance of the SaveDataPack class with a sanitized pack name.
		/// </summary>
		/// <param name="packName">Save name. Will be sanitized.</param>
		public SaveDataPack (string packName)
		{
			this.packName = GetPackNameSanitized (packName);
		}

		protected virtual string GetPackNameSanitized(string input)
		{
			// Keeps only digits, word characters, underscores, hyphens and both kinds of slash,
			// and drops everything else. For example, "my save!.v2" becomes "mysavev2".
			Regex regex = new Regex("[^\\d\\w_\\-\\\\\\/]");      //Regex on the LuaMiniSubset compiler would be useful, but this is so simple, it's not needed. Pyth is a good thing to base it off of
			string result = regex.Replace (input, "");

			// Input made only of dropped characters falls back to "Untitled", so two such saves
			// share one pack.
			if (result.IsEmpty ()) {
				DLogger.Error (328, "Sanitized file name is empty, using default file name. Files may overwrite each other by accident.", ErrorSeverity.Mild, ProcessTag.FileIO);
				return "Untitled";
			}

			// Removes one trailing forward slash so that GetAssetPath adds no doubled separator. A
			// trailing backslash stays.
			if (Regex.IsMatch (result, @"\/$")) {
				result = Regex.Replace (result, @"\/$", "");
			}

			return result;
		}
		
		
		/// <summary>
		/// Renames the save file or save folder. Does not perform path validation and assumes packName is sanitized.
		/// </summary>
		/// <param name="newPackName">New save name. Will not be sanitized, the class instance assumes that this has been sanitized.</param>
		/// <returns>Whether the pack was renamed without error</returns>
		public bool RenamePack(string newPackName)
		{
			// The target pack sanitizes newPackName in its constructor, while this instance stores
			// it as given. Pass a sanitized name so the two match.
			var newPack = GetPackOfSameType (newPackName);

			bool val;
			
			if (isUsingSmartReplace) {
				val = ReplacePackSmart (newPack);
			}
			else {
				val = ReplacePackSimple (newPack);
			}

			// This is reached only when the replace did not throw, and from then on the instance
			// names the new location whatever val is.
			packName = newPackName;

			return val;
		}

		/// <summary>
		/// Call File.Create for the current PackPath.
		/// </summary>
		public abstract bool CreatePack();

		/// <summary>
		/// Attempts to delete everything in pack at PackPath.
		/// </summary>
		public abstract void DeletePack();

		/// <summary>
		/// Moves or replaces the current save pack to the given new pack.
		/// </summary>
		/// <param name="to">Go to this SaveDataPack</param>
		/// <returns>Whether the file or folder was moved or replaced without issue.</returns>
		protected abstract bool ReplacePackSimple(SaveDataPack to);

		/// <summary>
		/// Replaces the save pack to the given new pack, and then deletes this save pack.
		/// </summary>
		protected abstract bool ReplacePackSmart(SaveDataPack to);

		/// <summary>
		/// Adds the given asset to this save pack.
		/// </summary>
		public abstract void AddAsset(string assetName, Stream stream); 
		
		/// <summary>
		/// Gets the stream of the given asset in this save pack.
		/// </summary>
		public abstract Stream GetAssetContents(string assetName);

		/// <summary>
		/// Gets or creates a pack of the same type as this.
		/// </summary>
		/// <param name="packName"> name of the pack to get</param>
		public abstract SaveDataPack GetPackOfSameType(string packName);

		/// <summary>
		/// Determines whether this save pack exists.
		/// </summary>
		public abstract bool DoesPackExist();

		/// <summary>
		/// Determines whether the given asset exists in this save
		/// </summary>
		public abstract bool DoesAssetExist(string assetName);

		/// <summary>
		/// Gets a path for the given asset in this save pack.
		/// </summary>
		/// <param name="assetName">name of asset</param>
		/// <returns> Path to the given asset</returns>
		public string GetAssetPath(string assetName) => PackPath + "/" + assetName;
	}
}
