/*
 * Stores a whole save pack as one file under the persistent data path, holding a JSON object that
 * maps each asset name to its text. Reads go through an in-memory dictionary loaded lazily from
 * that file, and each AddAsset updates the dictionary and rewrites the entire file, so the file
 * and the dictionary stay in step. Renaming replaces any file already at the target name.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using Newtonsoft.Json;

namespace Defiance.SaveSystem
{
	public class SaveDataFilePersistentDataPath : SaveDataPack
	{
		protected static readonly string LocalApplicationDataPath = Application.persistentDataPath + "/";
		
		public override string ParentPath => LocalApplicationDataPath;
		
		/// <summary>
		/// Maps each asset name to its full text. It stays empty until the first read or write, and
		/// DeletePack clears it so the next read reloads from disk.
		/// </summary>
		private Dictionary<string, string> dataCache = new Dictionary<string, string>();

		[ExecuteAlways]
		private static void SetUpStaticData () { var _ = LocalApplicationDataPath; }

		public SaveDataFilePersistentDataPath(string saveName) : base(saveName)
		{
		}
		
		public override bool CreatePack()
		{
			DLogger.TryCatchHelper(() =>
				{
					File.Create(PackPath).Dispose();
				}, 
				() => $"creating a save file at {PackPath}",
				ProcessTag.FileIO);
			return true;
		}
		
		public override void DeletePack()
		{
			File.Delete(PackPath);
			dataCache.Clear();
		}
		
		protected override bool ReplacePackSimple(SaveDataPack to)
		{
			//here, the save path is replaced with the new save path, first by deleting the original and then moving the folder.
			if (to.DoesPackExist()) to.DeletePack();

			// This check lets a pack that was never written be renamed without error.
			if (File.Exists(PackPath))
				File.Move(PackPath, to.PackPath);
			return true;
		}

		protected override bool ReplacePackSmart(SaveDataPack to)
		{
			if (to.DoesPackExist())
				to.DeletePack();

			if (File.Exists(PackPath))
				File.Move(PackPath, to.PackPath);

			return true;
		}
		
		public override Stream GetAssetContents(string fileName)
		{
			// A name that is not in the cache throws KeyNotFoundException from the dictionary
			// indexer.
			return new MemoryStream(Encoding.UTF8.GetBytes(GetDataCache()[fileName]));
		}
		
		public override void AddAsset(string filename, Stream stream)
		{
			stream.Position = 0;
			using (var reader = new StreamReader (stream, Encoding.UTF8))
			{
				GetDataCache()[filename] = reader.ReadToEnd ();
				File.WriteAllText (PackPath, JsonConvert.SerializeObject (dataCache));
			}
			
			stream.Flush ();
			stream.Close ();
		}
		
		public override SaveDataPack GetPackOfSameType(string packName) => new SaveDataFilePersistentDataPath (packName);
		
		public override bool DoesPackExist() => File.Exists (PackPath);
		
		public override bool DoesAssetExist(string filename) => GetDataCache().ContainsKey (filename);

		/// <summary>
		/// Gets the assets of this pack, read from the file at PackPath when this instance holds none yet.
		/// </summary>
		private Dictionary<string, string> GetDataCache()
		{
			// An empty dictionary counts as not loaded, so a pack with no assets rereads the file
			// on every call. The fallback keeps the empty dictionary when deserializing yields
			// null.
			if (dataCache.Count == 0 && DoesPackExist ())
				dataCache = JsonConvert.DeserializeObject<Dictionary<string, string>> (File.ReadAllText (PackPath)) ?? dataCache;
			return dataCache;
		}
	}
}
