using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;
using Newtonsoft.Json.Converters;

namespace Defiance
{
	public class SerializerNewtonsoft : Serializer
	{
		public override T DeserializeStreamToObject<T>(Stream stream)
		{
			using (var reader = new StreamReader(stream)) {
				using (JsonReader jsonReader = new JsonTextReader(reader)) {
					// Disposing both readers closes the stream passed in, so it cannot be read
					// again afterwards.
					return GetSerializer().Deserialize<T>(jsonReader);
				}
			}
		}

		public override Stream SerializeToStream(object obj)
		{
			var outputStream = new MemoryStream ();
			//MemoryStream was initially used to create this memory stream, but the binary method was getting errors regarding the stream being closed.
			using (StreamWriter writer = new StreamWriter (outputStream, System.Text.Encoding.UTF8, 4096, leaveOpen: true)) {           //yikes, default 1024 bytes, this is what I am used to from Almost Yet, I'll increase it some.
				using (JsonWriter jsonWriter = GetJsonTextWriter (writer)) {
					// The type argument only matters under TypeNameHandling.Auto, which this
					// serializer leaves unset.
					GetSerializer().Serialize(jsonWriter, obj, typeof(Dictionary<string, object>));
				}
			}

			return outputStream;
		}

		private JsonSerializer GetSerializer()
		{
			JsonSerializer serializer = new JsonSerializer ();

			serializer.Converters.Add (new StringEnumConverter());
			// Replace makes deserialization build fresh collections instead of adding to ones a
			// constructor already filled.
			serializer.ObjectCreationHandling = ObjectCreationHandling.Replace;
			serializer.Formatting = Formatting.Indented;

			return serializer;
		}

		private JsonTextWriter GetJsonTextWriter(StreamWriter writer)
		{
			return new JsonTextWriter(writer)
			{
				IndentChar = '\t',
				Indentation = 1,
				Formatting = Formatting.Indented,
				CloseOutput = false,
				AutoCompleteOnClose = true
			};
		}
	}
}
