/*
 * Checks the resources pack in its two modes. In the editor it writes real files under the
 * project's Assets/Resources/Data folder. In a build it only reads what the static resource cache
 * holds and throws InvalidOperationException on every write.
 */
using System;
using System.IO;
using System.Text;
using Defiance.SaveSystem;
using UnityEngine;
using Xunit;
using static Defiance.Tests.SaveDataPackTests;

namespace Defiance.Tests
{
	[Collection (GlobalStateCollection.Name)]
	public class SaveDataPackResourcesTests
	{
		[Fact]
		public void InTheEditorThePackIsAFolderInTheProjectsResources()
		{
			// The project root holds an empty GetCrackin.txt, and the working directory is set two
			// levels below it before SetUpStaticData runs. The pack is still expected under the
			// root's Assets folder.
			var project = Directory.CreateTempSubdirectory ().FullName;
			File.WriteAllText (project + "/GetCrackin.txt", "");
			var originalDirectory = Directory.GetCurrentDirectory ();
			Directory.SetCurrentDirectory (Directory.CreateDirectory (project + "/Assets/Scripts").FullName);
			Application.isEditor = true;
			try {
				SaveDataPackResources.SetUpStaticData ();
				var pack = new SaveDataPackResources ("levels");
				pack.CreatePack ();
				pack.AddAsset ("level.json", Text ("{\"level\": 1}"));

				Assert.Equal ("{\"level\": 1}", File.ReadAllText (project + "/Assets/Resources/Data/levels/level.json"));
				Assert.True (pack.DoesAssetExist ("level.json"));
				Assert.Equal ("{\"level\": 1}", Read (pack.GetAssetContents ("level.json")));

				Assert.True (pack.RenamePack ("renamed"));
				Assert.Equal ("{\"level\": 1}", File.ReadAllText (project + "/Assets/Resources/Data/renamed/level.json"));
			}
			finally {
				// Restored so that later tests in the collection see a build and the original
				// working directory.
				Application.isEditor = false;
				Directory.SetCurrentDirectory (originalDirectory);
				Directory.Delete (project, true);
			}
		}

		[Fact]
		public void InABuildThePackReadsTheLoadedResourcesAndRefusesEveryWrite()
		{
			SaveDataPackResources.SetUpStaticData ();
			// The cache key has neither extension nor pack name, yet the asset is found as
			// level.json in pack levels without CreatePack.
			SaveDataPackResources.resourceLoadCache["level"] = Encoding.UTF8.GetBytes ("{\"level\": 2}");
			var pack = new SaveDataPackResources ("levels");

			Assert.True (pack.DoesPackExist ());
			Assert.True (pack.DoesAssetExist ("level.json"));
			Assert.False (pack.DoesAssetExist ("missing.json"));
			Assert.Equal ("{\"level\": 2}", Read (pack.GetAssetContents ("level.json")));

			Assert.Throws<InvalidOperationException> (() => pack.CreatePack ());
			Assert.Throws<InvalidOperationException> (() => pack.AddAsset ("level.json", Text ("{}")));
			Assert.Throws<InvalidOperationException> (() => pack.DeletePack ());
			Assert.Throws<InvalidOperationException> (() => pack.RenamePack ("other"));
			// Rename is refused with smart replace on as well.
			pack.isUsingSmartReplace = true;
			Assert.Throws<InvalidOperationException> (() => pack.RenamePack ("other"));
		}
	}
}
