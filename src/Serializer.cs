using System.IO;

namespace Defiance
{
	/// <summary>
	/// An interface connecting a class to serializing and deserializing an object.
	/// </summary>
	public abstract class Serializer
	{
		/// <summary>
		/// Serializes an object into a memory stream
		/// </summary>
		/// <param name="obj">Object to serialize. Serializing primitives will cause errors.</param>
		/// <returns>The stream containing the serialized data</returns>
		public abstract Stream SerializeToStream(object obj);

		/// <summary>
		/// Deserializes a stream into an object of type T
		/// </summary>
		/// <param name="stream">Stream to deserialize</param>
		/// <typeparam name="T">Type of object contained in the stream</typeparam>
		/// <returns>An object of type T</returns>
		public abstract T DeserializeStreamToObject<T>(Stream stream);
	}
}
