using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Defiance
{
	public class SerializerBinary : Serializer
	{
		public override T DeserializeStreamToObject<T>(Stream stream)
		{
			// The result stays default(T) if the call inside TryCatchHelper throws and is not
			// rethrown there.
			T value = default(T);
			
			// The binder restricts the types the stream may name to assemblies reached from T.
			BinaryFormatter formatter = new BinaryFormatter { Binder = new SaveDataBinder (typeof (T)) };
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

			// Position is left at the end of the data, so readers must rewind first, as AddAsset
			// does.
			return stream;              //The disposal of stream will close the memory stream, causing a crash when an error can be caught.
		}

		/// <summary>
		/// Binds only types of the core library and of the assemblies that the saved data's type reaches through its fields,
		/// so that a stream naming any other type is refused before an object of that type is made.
		/// </summary>
		private class SaveDataBinder : SerializationBinder
		{
			private readonly HashSet<Assembly> assemblies = new HashSet<Assembly> { typeof (object).Assembly };
			private readonly HashSet<Type> reached = new HashSet<Type> ();

			public SaveDataBinder(Type dataType) => Reach (dataType);

			private void Reach(Type type)
			{
				// reached stops cycles, such as a type with a field of its own type, which would
				// otherwise recurse forever.
				if (type == null || !reached.Add (type)) return;
				assemblies.Add (type.Assembly);
				Reach (type.BaseType);
				Reach (type.GetElementType ());
				foreach (var argument in type.GetGenericArguments ()) Reach (argument);
				// Only declared field types count, so a subclass stored in a base-typed field
				// binds only if its assembly is already reached.
				foreach (var field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) Reach (field.FieldType);
			}

			public override Type BindToType(string assemblyName, string typeName)
			{
				// Type.GetType gives null for an unknown name, which is refused the same way as a
				// type from an unlisted assembly.
				var type = Type.GetType ($"{typeName}, {assemblyName}");
				if (type != null && assemblies.Contains (type.Assembly)) return type;
				throw new SerializationException ($"{typeName} ({assemblyName}) is not a type of the saved data");
			}
		}
	}
}
