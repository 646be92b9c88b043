using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace BLL
{
    /// <summary>Packs bytes into a one-entry zip (with a password when one is given) and back.</summary>
    public static class Compressor
    {
        public static byte[] getCompressByteArray(byte[] data, string password)
        {
            using (var output = new MemoryStream())
            {
                using (var zip = new ZipOutputStream(output))
                {
                    if (!string.IsNullOrEmpty(password))
                        zip.Password = password;
                    zip.PutNextEntry(new ZipEntry("data"));
                    zip.Write(data, 0, data.Length);
                    zip.CloseEntry();
                }
                return output.ToArray();
            }
        }

        public static byte[] getUncompressByteArray(byte[] data, string password)
        {
            using (var zip = new ZipInputStream(new MemoryStream(data)))
            using (var output = new MemoryStream())
            {
                if (!string.IsNullOrEmpty(password))
                    zip.Password = password;
                zip.GetNextEntry();
                zip.CopyTo(output);
                return output.ToArray();
            }
        }

        public static T DecompExecute<T>(byte[] data, string password = "")
        {
            return (T)Serialization.Server.Deserialize(getUncompressByteArray(data, password));
        }
    }
}
