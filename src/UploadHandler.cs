/*
 * Receives a file upload sent in numbered pieces, one HTTP request per piece. CollectRequestInfo
 * reads the file name and piece numbers from the query string. SaveFilePackage then writes the raw
 * request body to a file in a fixed upload folder. Piece 0 starts a new file and later pieces are
 * appended, so the pieces must arrive in order. The class also has two byte-array helpers that
 * ProcessRequest does not call.
 */
using System;
using System.IO;
using System.Web;

using System.Net.Http.Headers;
using System.Collections.Specialized;
using App.Packaging;

namespace FenraTo.Web
{
    public class UploadHandler : IHttpHandler
    {
        private string FilePath { get; set; }
        private string FileName { get; set; }
        private string SubFolder { get; set; }
        private int PackageCount { get; set; }
        private int PackageNumber { get; set; }

        public bool IsReusable
        {
            get
            {
                // False because each request stores its own values in the instance properties.
                return false;
            }
        }
         
        public void ProcessRequest(HttpContext context)
        {
            CollectRequestInfo(context);
            SaveFilePackage(context);

         }       



        #region helper methods

        private void CollectRequestInfo(HttpContext context)
        {
            NameValueCollection n = context.Request.QueryString;
            FilePath = Uri.UnescapeDataString(n[StringTable.ReadString(13143)]);
            FileName = Uri.UnescapeDataString(n[StringTable.ReadString(13160)]);
            // int.Parse throws on a missing or non-numeric value, so the request fails before any
            // file is touched.
            PackageCount = int.Parse(n[StringTable.ReadString(13177)]);
            PackageNumber = int.Parse(n[StringTable.ReadString(13202)]);
        }

        private void SaveFilePackage(HttpContext context)
        {
            var filePath = GetFilePath(context.Server, FilePath, FileName);

            // Appends only if the file already exists and this is not piece 0. For example, piece
            // 0 truncates any earlier file, and pieces 1 and 2 add to its end.
            FileMode mode = File.Exists(filePath) && PackageNumber > 0 ? FileMode.Append : FileMode.Create;
            using (BinaryReader br = new BinaryReader(context.Request.InputStream))
            {
                using (BinaryWriter bw = new BinaryWriter(File.Open(filePath, mode)))
                {
                    // Copies the body in 4096-byte blocks until Read returns 0, so large pieces
                    // are not held in memory whole.
                    byte[] buffer = new byte[4096];
                    int readBytes;
                    while ((readBytes = br.Read(buffer, 0, buffer.Length)) != 0)
                        bw.Write(buffer, 0, readBytes);

                }
            }
        }
        public byte[] ConvertFileToByteArr(string path)
        {
            Stream stream = new FileStream(path, FileMode.Open);
            // The buffer is sized to the whole file, so the first Read can usually take the whole
            // file.
            byte[] buffer = new byte[stream.Length];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                buffer = ms.ToArray();
            }
            return buffer;
        }

        public byte[] saveFileInBuffer(byte[] buffer, HttpContext context)
        {
            int existingPackegeLength = 0;
            Stream s = context.Request.InputStream;
            byte[] filedata = new byte[s.Length];
            MemoryStream memoryStream;

            // For pieces after the first, the bytes already collected go into the stream first,
            // and the request body is added after them.
            if (PackageNumber > 0)
            {
                existingPackegeLength = buffer.Length - 1;
                memoryStream = new MemoryStream();
                memoryStream.Write(buffer, 0, buffer.Length);
            }
            else
            {
                memoryStream = new MemoryStream();
            }
            using (memoryStream)
            {
                int read;
                while ((read = s.Read(filedata, 0, filedata.Length)) > 0)
                {
                    memoryStream.Capacity = Convert.ToInt32(filedata.Length + memoryStream.Length);
                    memoryStream.Position = memoryStream.Length;
                    memoryStream.Write(filedata, 0, read);
                }
                // GetBuffer returns the stream's underlying array, whose length can exceed the
                // number of bytes written.
                buffer = memoryStream.GetBuffer();
            }

            return buffer;
        }

        private string GetFilePath(HttpServerUtility server, string subFolder, string fileName)
        {
            // Uses only the file-name part of fileName, combined with a fixed folder. The
            // subFolder argument does not affect the result.
            return server.MapPath(Path.Combine(StringTable.ReadString(13229), Path.GetFileName(fileName)));
        }

        #endregion
    }

}
