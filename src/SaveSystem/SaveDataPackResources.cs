using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using utility = Obnebex.SaveSystemUtility;

namespace Defiance.SaveSystem
{
	/// <summary>
	/// In the editor, packs are folders under Assets/Resources/Data. In builds, reads come from
	/// resourceLoadCache and every write throws.
	/// </summary>
	public class SaveDataPackResources : SaveDataPackPersistentDataPath
	{
		/// <summary>
		/// Keys are asset names with ".json" removed, so "player.json" is looked up as "player".
		/// </summary>
		public static Dictionary<string, byte[]> resourceLoadCache = new Dictionary<string, byte[]>();

		private static bool IsInEditor => Application.isEditor;
		
		/// <summary>
		/// This is null until SetUpStaticData runs, and until then PackPath is just packName, since
		/// concatenating null adds nothing.
		/// </summary>
		protected static string EditorResourcesPath = null;
		
		//note that the non-editor resources path is just the resources path!
		public override string ParentPath => EditorResourcesPath;

		public static void SetUpStaticData()
		{
			// Outside the editor this relative prefix only forms names, because reads go through
			// resourceLoadCache.
			if ( !IsInEditor ) { EditorResourcesPath = "Data/"; return; }

			var projectFolder = Directory.GetCurrentDirectory ();        //current directory. For Unity now, this is the project folder.
			// Walks up at most 20 parent folders looking for the marker file. If none has it, the
			// folder reached after 20 steps is used without notice.
			utility.While (() => IsNotProjectFolder (projectFolder), () => projectFolder = Directory.GetParent (projectFolder).FullName, 20, null);
			EditorResourcesPath = projectFolder + "/Assets/Resources/Data/";                //hey hey hey. EditorResourcesPath doesn't include the Assets folder, so whyyyy?				
		}

		internal static bool IsNotProjectFolder(string filepath)
		{
			// A folder counts as the project folder when any file directly in it ends with the
			// marker name.
			return Directory.GetFiles (filepath).Where (file => file.EndsWith ("GetCrackin.txt")).None ();
		}

		public SaveDataPackResources(string saveName) : base(saveName)
		{
		}
		
		public override bool CreatePack()
		{
			if (IsInEditor)	return base.CreatePack();				//add files to the editor resources directory if we are in the editor
			throw new InvalidOperationException("Cannot add folder to Resources outside of the Editor.");
		}
		
		public override void DeletePack()
		{
			if (IsInEditor) { base.DeletePack (); return; }			//delete the Resources folder, but only in the editor. Deleting it outside of editor would probably cause significant issues.
			throw new InvalidOperationException("Cannot delete Resources folder outside of the Editor.");
		}

		protected override bool ReplacePackSimple(SaveDataPack to)
		{
			if (IsInEditor) return base.ReplacePackSimple (to);           //only effect Resources folder in editor, as this would likely cause severe issues otherwise
			throw new InvalidOperationException("Cannot rename Resources folder outside of the Editor.");
		}
		
		protected override bool ReplacePackSmart(SaveDataPack to)
		{
			if (IsInEditor) return base.ReplacePackSmart (to);			//same as the above function, just in this save's smarter variant
			throw new InvalidOperationException("Cannot rename Resources folder outside of the Editor.");
		}

		public override Stream GetAssetContents(string fileName)
		{
			//Now... if the file was somehow modified... it would lead issues... but it should never be modified outside of editor.
			if (IsInEditor) return base.GetAssetContents (fileName);	//can get resources using direct C# stream accessor operations in the editor
			
			fileName = fileName.Replace (".json", "");
			// This throws KeyNotFoundException when the asset was not loaded into
			// resourceLoadCache.
			return new MemoryStream (resourceLoadCache[fileName]);      //when in a builder, using the Addressable Asset System to get resource data is needed, which is already loaded here.
		}
		
		public override void AddAsset(string filename, Stream stream)
		{
			if (IsInEditor) { base.AddAsset (filename, stream); return; }

			throw new InvalidOperationException ("Cannot add folder to Resources outside of the Editor.");
		}
		
		public override SaveDataPack GetPackOfSameType(string packName) => new SaveDataPackResources (packName);
		
		public override bool DoesPackExist() 
		{
			if (IsInEditor) return base.DoesPackExist ();			//in the editor, the pack is a folder that may not exist yet
			// Builds have no folder to check, so the pack is always reported as present.
			return true;			//in builds, the Resources folder often puts it's contents into a .exe or something, so this is required.
		}
		
		public override bool DoesAssetExist(string fileName)
		{
			if (IsInEditor) return base.DoesAssetExist (fileName);			//the editor way only works in it

			fileName = fileName.Replace (".json", "");
			return resourceLoadCache.ContainsKey (fileName);
		}
	}
}
