using System;
using System.IO;
using Defiance;
using Defiance.SaveSystem;

// Saves a reference header into a folder save pack under the persistent data path, as the game does, and reads it back.
var header = new HeaderData ();
header.AddInstance ("Player", "player", SaveInstanceMethod.ToFile);
header.AddInstance ("World", "world", SaveInstanceMethod.AsEmpty);

var pack = new SaveDataPackPersistentDataPath ("ExampleSave");
pack.CreatePack ();
pack.AddAsset ("reference-header.json", new SerializerNewtonsoft ().SerializeToStream (header));

using (var reader = new StreamReader (pack.GetAssetContents ("reference-header.json")))
	Console.WriteLine ($"{pack.GetAssetPath ("reference-header.json")}:\n{reader.ReadToEnd ()}");
