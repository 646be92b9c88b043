/*
 * Receives a haircut file upload, possibly in several packages, and writes the raw request body to
 * a file under DownloadServices\BAK. Query-string values give the file name and package number.
 * The first package creates or overwrites the file, and later packages are appended to it. Write
 * failures are logged and answered with status 500.
 */
using BLL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Model;
using System.IO;
using System.Web.SessionState;


namespace FenraTo.Web.Handler
{
    /// <summary>
    /// Per-request values are kept in instance properties, so IsReusable returns false and each
    /// request gets its own handler.
    /// </summary>
    public class ImportHairCut : IHttpHandler
    {
        private string FilePath { get; set; }
        private string FileName { get; set; }
        private int PackageCount { get; set; }
        private int PackageNumber { get; set; }

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            GetRequestData(context);
            UploadHairCutFile(context);
        }

        /// <summary>
        /// Runs outside the try in UploadHairCutFile, so a missing or non-numeric packageNumber
        /// throws straight out of ProcessRequest.
        /// </summary>
        void GetRequestData(HttpContext context)
        {
            var queryString = context.Request.QueryString;
            this.FilePath = Uri.UnescapeDataString(queryString["filepath"]);
            this.FileName = Uri.UnescapeDataString(queryString["filename"]);
            this.PackageNumber = int.Parse(queryString["packageNumber"]);
        }

        void UploadHairCutFile(HttpContext context)
        {
            try
            {
                string fileName = GetHairCutFileSavePath(context.Server, this.FilePath, this.FileName);

                FileMode mode = FileMode.Create; //default
                if (File.Exists(fileName))
                {
                    // Package 0 overwrites an existing file and later packages append. When the
                    // file does not exist yet, Create is used whatever the package number is.
                    mode = (PackageNumber > 0) ? FileMode.Append : FileMode.Create;
                }

                MemoryStream ms = new MemoryStream();

                //To Read Data from Request Stream
                context.Request.InputStream.CopyTo(ms);

                byte[] bytes = ms.ToArray();

                using (FileStream fs = new FileStream(fileName, mode, FileAccess.Write))
                {
                    fs.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception ex)
            {
                XmlFileWriter.FileWrite("UploadHairCutFile_Error", ex.Message + Environment.NewLine + ex.StackTrace);
                context.Response.StatusCode = 500;
            }
        }

        /// <summary>
        /// The base folder is the application root with any Process\ segment removed, plus
        /// DownloadServices\BAK\. The server and path arguments are not used. Names that resolve
        /// outside that folder, for example ..\x.txt, throw InvalidOperationException, which the
        /// caller logs before returning 500.
        /// </summary>
        string GetHairCutFileSavePath(HttpServerUtility server, string path, string fileName)
        {
            string baseFolder = HttpContext.Current.Server.MapPath("~").Replace(@"Process\", @"") +
                            @"DownloadServices\BAK\";
            string _path = baseFolder + fileName;
            string fullBase = Path.GetFullPath(baseFolder);
            if (!Path.GetFullPath(_path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException("File name is not valid: " + fileName);
            return _path;
        }

    }
}
