/*
 * Moves bytes and files in and out of zip archives. The byte-array pair works on a single
 * in-memory entry, and DecompExecute adds Serialization.Server.Deserialize to rebuild an object.
 * The file methods write archives beside their inputs or unpack one flat into a folder. A password
 * must match on both sides and is applied only when non-empty.
 */
using System;
using System.Collections.Generic;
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
                    // Set before PutNextEntry so that the entry written next is encrypted; a null
                    // or empty password leaves the archive plain.
                    if (!string.IsNullOrEmpty(password))
                        zip.Password = password;
                    zip.PutNextEntry(new ZipEntry("data"));
                    zip.Write(data, 0, data.Length);
                    zip.CloseEntry();
                }
                // Read only after the inner using has disposed the zip stream, which writes the
                // archive's closing directory; MemoryStream.ToArray still works after that dispose
                // has closed it.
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
                // Only the first entry is read, and CopyTo stops at that entry's end, so any later
                // entries are ignored.
                zip.GetNextEntry();
                zip.CopyTo(output);
                return output.ToArray();
            }
        }

        /// <summary>Zips the files into zipName (".zip" added when missing) beside the first file.</summary>
        public static Model.clsZipFile createZip(string zipName, string[] files)
        {
            // Example: zipName "out/Bill" gives "Bill.zip" in files[0]'s folder. EndsWith is
            // case-sensitive, so "Bill.ZIP" becomes "Bill.ZIP.zip". An empty files array throws on
            // files[0].
            string name = Path.GetFileName(zipName) + (zipName.EndsWith(".zip") ? "" : ".zip");
            createZip(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(files[0])), name), false, files);
            return new Model.clsZipFile { ZipName = name };
        }

        public static T DecompExecute<T>(byte[] data, string password = "")
        {
            return (T)Serialization.Server.Deserialize(getUncompressByteArray(data, password));
        }

        /// <summary>Zips the files (each under its own name) into the file at zipPath, as it is named; returns that path.</summary>
        public static string createZip(string zipPath, bool Param2, string[] files)
        {
            // File.Create replaces any existing file at zipPath, and disposing the stream finishes
            // the archive before the path is returned.
            using (var zip = new ZipOutputStream(File.Create(zipPath)))
                foreach (string file in files)
                {
                    zip.PutNextEntry(new ZipEntry(Path.GetFileName(file.Replace('\\', '/'))));
                    byte[] data = File.ReadAllBytes(file);
                    zip.Write(data, 0, data.Length);
                }
            return zipPath;
        }

        public static byte[] ConvertFileToByteArr(string path)
        {
            return File.ReadAllBytes(path);
        }

        /// <summary>Unpacks the zip archive (password when one is given) into folder, "" beside it; the paths of the files unpacked.</summary>
        public static List<string> ExtractZipFile(string archive, string password, string folder)
        {
            string target = string.IsNullOrEmpty(folder) ? Path.GetDirectoryName(Path.GetFullPath(archive)) : folder;
            var files = new List<string>();
            using (var zip = new ZipInputStream(File.OpenRead(archive)))
            {
                if (!string.IsNullOrEmpty(password))
                    zip.Password = password;
                for (ZipEntry entry; (entry = zip.GetNextEntry()) != null;)
                    if (entry.IsFile)
                    {
                        // Folders inside the archive are flattened, so a later entry with the same
                        // file name overwrites the earlier one's file, and that path appears twice
                        // in the list.
                        files.Add(Path.Combine(target, Path.GetFileName(entry.Name)));
                        using (FileStream file = File.Create(files[files.Count - 1]))
                            zip.CopyTo(file);
                    }
            }
            return files;
        }
    }
}
