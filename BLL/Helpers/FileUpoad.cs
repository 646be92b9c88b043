using System;
using System.IO;

namespace BLL.Helpers
{
    public static class FileUpoad
    {
        /// <summary>Writes the bytes to a new file in the download folder, its name ending in suffix; its full path back.</summary>
        public static string UploadFile(byte[] bytes, string suffix)
        {
            string path = bllBase.getDownloadPath(Guid.NewGuid().ToString("N") + suffix);
            File.WriteAllBytes(path, bytes);
            return path;
        }
    }
}
