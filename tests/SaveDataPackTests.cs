/*
 * Exercises the folder and single-file packs under the persistent data path: creating, writing,
 * reading, renaming and deleting them, and how pack names are cleaned.
 */
using System.IO;
using System.Linq;
using System.Text;
using Defiance.SaveSystem;
using UnityEngine;
using Xunit;

namespace Defiance.Tests
{
	public class SaveDataPackTests
	{
		public static Stream Text(string text) => new MemoryStream (Encoding.UTF8.GetBytes (text));

		public static string Read(Stream stream)
		{
			using (var reader = new StreamReader (stream))
				return reader.ReadToEnd ();
		}

		[Fact]
		public void FolderPackHoldsAssetsUnderThePersistentDataPath()
		{
			var pack = new SaveDataPackPersistentDataPath ("folder pack!");
			// The space and the exclamation mark are dropped from the name.
			Assert.Equal ("folderpack", pack.packName);

			pack.CreatePack ();
			pack.AddAsset ("reference-header.json", Text ("{}"));

			Assert.True (pack.DoesPackExist ());
			Assert.True (pack.DoesAssetExist ("reference-header.json"));
			Assert.False (pack.DoesAssetExist ("other.json"));
			// On disk the asset sits at persistentDataPath/packName/assetName.
			Assert.Equal ("{}", File.ReadAllText (Application.persistentDataPath + "/folderpack/reference-header.json"));
			Assert.Equal ("{}", Read (pack.GetAssetContents ("reference-header.json")));

			pack.DeletePack ();
			Assert.False (pack.DoesPackExist ());
		}

		/// <summary>
		/// Each asset's text is the pack name plus the asset name, so reading a file shows which
		/// pack it came from.
		/// </summary>
		private static SaveDataPack FolderPack(string name, params string[] assets)
		{
			var pack = new SaveDataPackPersistentDataPath (name);
			pack.CreatePack ();
			foreach (var asset in assets)
				pack.AddAsset (asset, Text (name + " " + asset));
			return pack;
		}

		[Theory]
		[InlineData (true, new[] { "a.json", "a.json.meta" })]
		[InlineData (false, new[] { "a.json" })]
		public void RenamePackOntoAnExistingPackMergesWithSmartReplaceAndReplacesWholeWithout(bool isUsingSmartReplace, string[] expectedFiles)
		{
			// The bool is part of both names, so the two cases use separate folders. The target
			// holds a.json.meta and b.json, and the source holds only a.json.
			var target = FolderPack ("rename-target-" + isUsingSmartReplace, "a.json.meta", "b.json");
			var source = FolderPack ("rename-source-" + isUsingSmartReplace, "a.json");
			var sourcePath = source.PackPath;
			source.isUsingSmartReplace = isUsingSmartReplace;

			Assert.True (source.RenamePack (target.packName));

			Assert.False (Directory.Exists (sourcePath));
			Assert.Equal (target.PackPath, source.PackPath);
			// With smart replace the target keeps its a.json.meta but loses b.json. Without it the
			// target ends up holding only the source's files.
			Assert.Equal (expectedFiles, Directory.GetFiles (target.PackPath).Select (Path.GetFileName).OrderBy (x => x));
			Assert.Equal ("rename-source-" + isUsingSmartReplace + " a.json", Read (target.GetAssetContents ("a.json")));
			target.DeletePack ();
		}

		[Fact]
		public void FilePackKeepsItsAssetsInOneFileAcrossInstancesAndRenames()
		{
			var pack = new SaveDataFilePersistentDataPath ("file-pack");
			pack.CreatePack ();
			Assert.False (new SaveDataFilePersistentDataPath ("file-pack").DoesAssetExist ("a.json"));

			pack.AddAsset ("a.json", Text ("first"));
			pack.AddAsset ("b.json", Text ("second"));

			Assert.True (File.Exists (pack.PackPath));
			// A new instance reads both assets, so they are stored in the one file and not only in
			// the first object.
			var reopened = new SaveDataFilePersistentDataPath ("file-pack");
			Assert.Equal ("first", Read (reopened.GetAssetContents ("a.json")));
			Assert.Equal ("second", Read (reopened.GetAssetContents ("b.json")));
			Assert.False (reopened.DoesAssetExist ("c.json"));

			Assert.True (pack.RenamePack ("file-pack-renamed"));
			// The earlier instance still uses the old name, and that file is gone after the
			// rename.
			Assert.False (reopened.DoesPackExist ());
			var renamed = new SaveDataFilePersistentDataPath ("file-pack-renamed");
			Assert.True (renamed.DoesAssetExist ("a.json"));
			Assert.True (renamed.DoesAssetExist ("b.json"));
			renamed.DeletePack ();
			Assert.False (renamed.DoesAssetExist ("a.json"));
		}
	}

	/// <summary>
	/// This class joins the global-state collection because Logged swaps Console.Error.
	/// </summary>
	[Collection (GlobalStateCollection.Name)]
	public class SaveDataPackNameTests
	{
		[Fact]
		public void PackNameIsSanitizedAndANameLeftEmptyBecomesUntitledWithError328()
		{
			// Worked case: letters, digits, slash, underscore and hyphen stay; the space and the !
			// go; and the trailing slash is removed, giving saves/slot_1-ab.
			Assert.Equal ("saves/slot_1-ab", new SaveDataPackPersistentDataPath ("saves/slot_1-a b!/").packName);

			SaveDataPack pack = null;
			// Nothing usable is left of this name. It becomes Untitled, and the log carries the
			// FileIO tag and code 328.
			var log = GlobalStateCollection.Logged (() => pack = new SaveDataPackPersistentDataPath ("?? !."));

			Assert.Equal ("Untitled", pack.packName);
			Assert.Contains ("Error 328", log);
			Assert.Contains ("[FileIO]", log);
		}
	}
}
