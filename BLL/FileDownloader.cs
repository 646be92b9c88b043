using System;
using Model;

namespace BLL
{
    public static class FileDownloader
    {
        public static string DownloadFTPFile(string location, string fileName, string userName, string password, modUser user, string exchange)
        {
            throw new NotImplementedException();
        }

        public static string DownloadWebFile(string location, string fileName)
        {
            throw new NotImplementedException();
        }
    }
}
