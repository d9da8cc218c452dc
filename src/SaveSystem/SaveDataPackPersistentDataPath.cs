using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Defiance.SaveSystem
{
	/// <summary>
	/// A pack here is a folder under persistentDataPath, holding one file per asset.
	/// </summary>
	public class SaveDataPackPersistentDataPath : SaveDataPack
	{
		protected static readonly string LocalApplicationDataPath = Application.persistentDataPath + "/";
		
		public override string ParentPath => LocalApplicationDataPath;

		/// <summary>
		/// Touching the field forces the static initializer to run, which reads
		/// Application.persistentDataPath.
		/// </summary>
		[ExecuteAlways]
		private static void SetUpStaticData () { var _ = LocalApplicationDataPath; }

		public SaveDataPackPersistentDataPath(string saveName) : base(saveName)
		{
		}
		
		public override bool CreatePack()
		{
			DLogger.TryCatchHelper(() => Directory.CreateDirectory(PackPath), 
				() => "creating a save file directory at " + PackPath,
				ProcessTag.FileIO);
			return true;
		}
		
		public override void DeletePack()
		{
			// The delete is recursive, and it throws if the folder does not exist.
			Directory.Delete(PackPath, true);
		}

		protected override bool ReplacePackSimple(SaveDataPack to)
		{
			//here, the save path is replaced with the new save path, first by deleting the original and then moving the folder.
			if (to.DoesPackExist()) to.DeletePack ();
			// Directory.Move fails when the target exists, hence the delete above. A missing
			// source moves nothing yet still returns true.
			if (Directory.Exists (PackPath))	Directory.Move (PackPath, to.PackPath);
			return true;
		}
		
		protected override bool ReplacePackSmart(SaveDataPack to)
		{
			// With no target to merge into, the smart replace is the same as a plain move.
			if (!to.DoesPackExist()) return ReplacePackSimple (to);

			// Only top-level files are compared and copied, because GetFiles does not walk
			// subfolders.
			var fileInfoOld = new DirectoryInfo (PackPath).GetFiles().ToList();
			var fileInfoNew = new DirectoryInfo (to.PackPath).GetFiles().ToList();

			foreach (var fileNew in fileInfoNew)
			{
				// Every ".meta" in the name is removed, so "save.json.meta" matches "save.json". A
				// target file with no counterpart in the source is deleted.
				var relevantName = fileNew.Name.Replace (".meta", "");                      //get rid of all of the meta files (unless there is a file that legitimately ends in meta at the end). Meta notifies Unity about stuff I think, so it doesn't need to be copied.

				var matchesOriginalName = fileInfoOld.Where (x => x.Name == relevantName).Count ();

				//if "if the file exists in the old folder". I would invert the condition here, and then flip the condition in the below loop, but hey, I wrote it BEFORE creating this function, gimme a break Obnebex future person
				if (matchesOriginalName == 0)
				{
					//when you do find a case where a file needs to be deleted, delete it and move on.
					fileNew.Delete ();
					continue;
				}
			}

			foreach (var fileOriginal in fileInfoOld) {
				var newPath = $"{to.PackPath}/{fileOriginal.Name}";

				if (File.Exists (newPath)) {
					// File.OpenWrite does not truncate, so without emptying the file first, a
					// shorter source would leave the tail of the old content.
					File.WriteAllText (newPath, string.Empty);
					//Reason for this weirdness is that even with UTF-8 Without BOM, #include 的 were being converted by this function with \n's somehow to #include \n\n的. WriteAllText fixes this

					using (var source = fileOriginal.OpenRead ())                   //after deleting this file, copy it using streams, then delete it
						using (var target = File.OpenWrite (newPath)) {
							source.CopyTo (target);
						}
				}
				else {
					// MoveTo takes the file out of the source folder. Copied files stay there
					// until the delete below.
					fileOriginal.MoveTo (newPath);                     //in all other cases just move it
				}
			}

			// This removes the source folder along with its copied files and any subfolders. The
			// target keeps its own subfolders.
			if (Directory.Exists (PackPath)) DeletePack ();             //all remaining files that were originally decided to not be in the new one are also now going to be deleted.

			return true;
		}

		public override Stream GetAssetContents(string fileName)
		{
			// The caller owns the returned stream, which holds the file open until it is disposed.
			return File.OpenRead(GetAssetPath(fileName));
		}

		public override void AddAsset(string filename, Stream stream)
		{
			stream.Position = 0;
			using (var reader = new StreamReader (stream, Encoding.UTF8))
			{
				File.WriteAllText (GetAssetPath (filename), reader.ReadToEnd ());
			}
			
			stream.Flush ();
			stream.Close ();
		}

		public override SaveDataPack GetPackOfSameType(string packName) => new SaveDataPackPersistentDataPath (packName);
		
		public override bool DoesPackExist() => Directory.Exists (PackPath);
	
		public override bool DoesAssetExist(string filename) => File.Exists (GetAssetPath(filename));
	}
}
