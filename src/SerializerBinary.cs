using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Defiance
{
	public class SerializerBinary : Serializer
	{
		public override T DeserializeStreamToObject<T>(Stream stream)
		{
			T value = default(T);
			
			BinaryFormatter formatter = new BinaryFormatter ();
			DLogger.TryCatchHelper (() => value = (T)formatter.Deserialize (stream),
				() => $"deserializing the stream in order to get object type {typeof (T)}",
				ProcessTag.Save
			);

			return value;
		}

		public override Stream SerializeToStream(object obj)
		{
			MemoryStream stream = new MemoryStream ();
			
			BinaryFormatter formatter = new BinaryFormatter ();
			DLogger.TryCatchHelper (() => formatter.Serialize (stream, obj),
				() => $"serializing {obj} of type {obj.GetType()}",
				ProcessTag.Save
				);

			return stream;              //The disposal of stream will close the memory stream, causing a crash when an error can be caught.
		}
	}
}
