using System.IO;
using System.Net;
using Model;

namespace BLL
{
    /// <summary>Fetches exchange files from their FTP or web sites into the download folder.</summary>
    public static class FileDownloader
    {
        public static string DownloadFTPFile(string location, string fileName, string userName, string password, modUser user, string exchange)
        {
            return Fetch(location.Trim().TrimEnd('/') + "/" + fileName, userName, password, bllBase.getDownloadPath(fileName));
        }

        public static string DownloadWebFile(string location, string fileName)
        {
            return Fetch(location.Trim().TrimEnd('/') + "/" + fileName, null, null, bllBase.getDownloadPath(fileName));
        }

        /// <summary>Copies the file at url (ftp or http; with the login when one is given) to target; target.</summary>
        public static string Fetch(string url, string userName, string password, string target)
        {
            WebRequest request = WebRequest.Create(url);
            if (userName != null)
                request.Credentials = new NetworkCredential(userName, password);
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (FileStream file = File.Create(target))
                stream.CopyTo(file);
            return target;
        }
    }
}
