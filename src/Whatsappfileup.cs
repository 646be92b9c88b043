/*
 * Saves every file posted in the request into a subfolder of a fixed upload folder. The subfolder
 * comes from the query string. Each target path is resolved in full and checked to lie inside the
 * upload folder before anything is created or written. A fixed text response is returned whether
 * or not any files were sent.
 */
using System;
using System.Web;
using System.IO;
using DevExpress.XtraReports.UI;
using App.Packaging;

namespace FenraTo.Web
{
    public class Whatsappfileup : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {       
            if (context.Request.Files.Count > 0)
            {
                string path = context.Request.QueryString[StringTable.ReadString(13246)];
                // Resolves the upload root and ends it with one directory separator. This keeps
                // the prefix check below from matching a sibling folder whose name starts the same
                // way.
                string rootpath = Path.GetFullPath(context.Server.MapPath(StringTable.ReadString(13265))).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                HttpFileCollection files = context.Request.Files;
                for (int i = 0; i < files.Count; i++)
                {
                    HttpPostedFile file = files[i];
                    string savepath = Path.GetFullPath(context.Server.MapPath(StringTable.ReadString(13265) + path + StringTable.ReadString(13288) + Path.GetFileName(file.FileName)));
                    // Rejects with HTTP 400 any path that, after ".." segments are resolved, lies
                    // outside the root. The check runs before the folder is created, so nothing is
                    // made outside the root.
                    if (!savepath.StartsWith(rootpath, StringComparison.OrdinalIgnoreCase))
                        throw new HttpException(400, "The upload path is outside the upload folder.");
                    
                    // Creates the subfolder on first use so that SaveAs has a folder to write
                    // into.
                    if (!Directory.Exists(context.Server.MapPath(StringTable.ReadString(13265) + path)))
                    {
                        System.IO.DirectoryInfo di = Directory.CreateDirectory(context.Server.MapPath(StringTable.ReadString(13265) + path));
                    }
                    file.SaveAs(savepath);
                }
            }                
            // This response is sent even when the request contained no files.
            context.Response.ContentType = StringTable.ReadString(13291);
            context.Response.Write(StringTable.ReadString(13312));

        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
