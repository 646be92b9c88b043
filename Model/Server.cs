using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Serialization
{
    /// <summary>Turns any serializable object into bytes and back.</summary>
    public static class Server
    {
        /// <summary>
        /// The whole object graph must be marked Serializable, or BinaryFormatter throws
        /// SerializationException.
        /// </summary>
        public static byte[] Serialize(object value)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Returns a plain object, so callers cast it to the type that was serialized.
        /// </summary>
        public static object Deserialize(byte[] data)
        {
            using (var stream = new MemoryStream(data))
                return new BinaryFormatter().Deserialize(stream);
        }
    }
}
