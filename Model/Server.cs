/*
 * Converts object graphs to and from bytes with BinaryFormatter. The plain Deserialize rebuilds
 * whatever types the stream names, while the typed overload sends each type lookup through
 * OnlyBinder.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Serialization
{
    /// <summary>Turns any serializable object into bytes and back.</summary>
    public static class Server
    {
        public static byte[] Serialize(object value)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }

        public static object Deserialize(byte[] data)
        {
            using (var stream = new MemoryStream(data))
                return new BinaryFormatter().Deserialize(stream);
        }

        /// <summary>Reads bytes that hold an object of the given type alone; a stream that names any other type is refused.</summary>
        public static object Deserialize(byte[] data, Type only)
        {
            using (var stream = new MemoryStream(data))
                return new BinaryFormatter { Binder = new OnlyBinder(only) }.Deserialize(stream);
        }

        sealed class OnlyBinder : SerializationBinder
        {
            readonly Type only;

            public OnlyBinder(Type only)
            {
                this.only = only;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the full type name is compared and assemblyName is ignored, so the same
                // type name from any assembly binds. Because this never returns null, the
                // formatter cannot fall back to its own lookup.
                if (typeName != only.FullName)
                    throw new SerializationException("Type not allowed: " + typeName);
                return only;
            }
        }
    }
}
