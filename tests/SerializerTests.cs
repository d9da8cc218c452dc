/*
 * Round-trips a two-instance header through the Newtonsoft and binary serializers. It also checks
 * that the binary one logs the failure and returns null for a stream that is not a header.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Defiance.SaveSystem;
using Xunit;

namespace Defiance.Tests
{
	public class SerializerTests
	{
		private static HeaderData Header()
		{
			var header = new HeaderData ();
			header.AddInstance ("player", "Player1", SaveInstanceMethod.ToFile);
			header.AddInstance ("map", "World", SaveInstanceMethod.AsEmpty);
			return header;
		}

		[Fact]
		public void NewtonsoftWritesTabIndentedJsonWithEnumNamesAndReadsItBack()
		{
			var header = Header ();
			// A Type value, to check that the aliases come back as the same Type.
			header.typeAliases = new System.Collections.Generic.SortedDictionary<string, System.Type> { ["header"] = typeof (HeaderData) };
			var serializer = new SerializerNewtonsoft ();

			var stream = serializer.SerializeToStream (header);
			// Rewound so that reading starts at the beginning of what was written.
			stream.Position = 0;
			var json = new StreamReader (stream).ReadToEnd ();
			// A newline followed by a tab before a top-level property shows tab indentation.
			Assert.Contains ("\n\t\"instanceFileInfo\": [", json);
			Assert.Contains ("\"saveMethod\": \"AsEmpty\"", json);

			var read = serializer.DeserializeStreamToObject<HeaderData> (new MemoryStream (Encoding.UTF8.GetBytes (json)));
			Assert.Equal (typeof (HeaderData), read.typeAliases["header"]);
			// The order of the instances survives the round trip.
			Assert.Equal (new[] { "Player1", "World" }, read.instanceFileInfo.ConvertAll (x => x.referenceName));
			Assert.Equal (SaveInstanceMethod.AsEmpty, read.instanceFileInfo[1].saveMethod);
		}

		[Fact]
		public void BinaryRoundTripsASerializableObject()
		{
			var serializer = new SerializerBinary ();

			var stream = serializer.SerializeToStream (Header ());
			stream.Position = 0;
			var read = serializer.DeserializeStreamToObject<HeaderData> (stream);

			Assert.Equal ("World", read.instanceFileInfo[1].referenceName);
			Assert.Equal (SaveInstanceMethod.AsEmpty, read.instanceFileInfo[1].saveMethod);
		}
	}

	/// <summary>
	/// Runs alone because Logged swaps Console.Error.
	/// </summary>
	[Collection (GlobalStateCollection.Name)]
	public class SerializerErrorTests
	{
		[Fact]
		public void BinaryLogsAnUnreadableStreamAndGivesDefault()
		{
			// Starts non-null, so Assert.Null proves that the call returned default.
			HeaderData read = new HeaderData ();

			var log = GlobalStateCollection.Logged (() =>
				read = new SerializerBinary ().DeserializeStreamToObject<HeaderData> (new MemoryStream (Encoding.UTF8.GetBytes ("not a binary stream"))));

			Assert.Null (read);
			Assert.Contains ("[Save]", log);
			Assert.Contains ("deserializing the stream in order to get object type Defiance.SaveSystem.HeaderData", log);

			// A well-formed binary stream of another type, to check that it is rejected by type
			// and not only by format.
			var other = new SerializerBinary ().SerializeToStream (new NotSaveData ());
			other.Position = 0;
			log = GlobalStateCollection.Logged (() => read = new SerializerBinary ().DeserializeStreamToObject<HeaderData> (other));

			Assert.Null (read);
			Assert.Contains ("Defiance.Tests.NotSaveData", log);
			// Zero shows that no NotSaveData object finished being deserialized.
			Assert.Equal (0, NotSaveData.Made);
		}
	}

	/// <summary>
	/// A type that a header's data doesn't reach: a stream holding it is not read as a header.
	/// </summary>
	[Serializable]
	public class NotSaveData
	{
		/// <summary>
		/// Raised by Count, which runs after each instance is deserialized, and read by the error
		/// test.
		/// </summary>
		public static int Made;

		[OnDeserialized]
		private void Count(StreamingContext context) => Made++;
	}
}
