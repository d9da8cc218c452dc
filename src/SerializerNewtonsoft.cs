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
			T value = default(T);

			using (var reader = new StreamReader(stream)) {
				using (JsonReader t = new JsonTextReader(reader)) {
					value = GetSerializer().Deserialize<T>(t);
				}
			}

			return value;
		}

		public override Stream SerializeToStream(object obj)
		{
			var outputStream = new MemoryStream ();
			//MemoryStream was initially used to create this memory stream, but the binary method was getting errors regarding the stream being closed.
			using (StreamWriter sw = new StreamWriter (outputStream, System.Text.Encoding.UTF8, 4096, leaveOpen: true)) {           //yikes, default 1024 bytes, this is what I am used to from Almost Yet, I'll increase it some.
				using (JsonWriter t = GetJsonTextWriter (sw)) {
					GetSerializer().Serialize(t, obj, typeof(Dictionary<string, object>));
				}
			}

			return outputStream;
		}

		private JsonSerializer GetSerializer()
		{
			JsonSerializer serializer = new JsonSerializer ();

			serializer.Converters.Add (new StringEnumConverter());
			serializer.ObjectCreationHandling = ObjectCreationHandling.Replace;
			serializer.Formatting = Formatting.Indented;

			return serializer;
		}

		private JsonTextWriter GetJsonTextWriter(StreamWriter stream)
		{
			return new JsonTextWriter(stream)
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
