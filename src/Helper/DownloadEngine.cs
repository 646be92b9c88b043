/*
 * Reads files from the download folder for callers. Its main path, DownloadReportPDF, returns one
 * block of a file from a given byte offset, so a caller can fetch a large file piece by piece. It
 * returns null for files that are missing, outside the folder or offset past their end. It also
 * holds FTP settings loaded from configuration, a directory helper, and an equality comparer for
 * ClientDetail lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.ServiceModel;
using BLL;
using Model;

namespace FenraTo.Web.Helper
{
	public class DownloadEngine
	{
		string ftp_ip;
		string ftp_path;
		string ftp_username;
		string ftp_password;
		
		/// <summary>
		/// Loads the four FTP settings once per instance; they are passed a null user.
		/// </summary>
		public DownloadEngine()
		{
			ftp_ip = bllBase.WebConfigVal(null, "ftp_ip");
			ftp_path = bllBase.WebConfigVal(null, "ftp_path");
			ftp_username = bllBase.WebConfigVal(null, "ftp_username");
			ftp_password = bllBase.WebConfigVal(null, "ftp_password");
		}
		
		public void DownloadFromDBServer(string fileName)
		{
			string downloadingFile = bllBase.getDownloadPath(fileName);
			
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(ftp_path + fileName));
			request.Method = WebRequestMethods.Ftp.DownloadFile;
			request.Credentials = new NetworkCredential(ftp_username, ftp_password);
			
			FtpWebResponse response = (FtpWebResponse)request.GetResponse();
			Stream responseStream = response.GetResponseStream();
			StreamReader reader = new StreamReader(responseStream);
			response.Close();
		}

        //Donload Report PDF From Server
        public byte[] DownloadReportPDF(string DocUrl, long Offset, int BufferSize)
        {
            string basePath = bllBase.getDownloadPath("", false);
            string filepath = string.Format("{0}{1}", basePath, DocUrl);
			
            if (!System.IO.File.Exists(filepath))
                return null;

            // Checked after the existence test, so both a missing file and a path outside the base
            // folder return null.
            if (!IsInsideFolder(basePath, filepath))
                return null;

            long Filelength = new System.IO.FileInfo(filepath).Length;
            // An offset equal to the file length is allowed; the read then gets 0 bytes and an
            // empty array is returned.
            if (Offset > Filelength)
            {
                return null;
            }

            try
            {
                byte[] buffer;
                int SizeRead;

                using (System.IO.FileStream stream = new System.IO.FileStream(filepath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    long val = stream.Seek(Offset, System.IO.SeekOrigin.Begin);
                    buffer = new byte[BufferSize];

                    SizeRead = stream.Read(buffer, 0, BufferSize);
                }

                // One Read call fills the buffer. When it returns fewer bytes, only those are
                // copied out; for example, a 1000-byte file read at offset 800 with BufferSize 512
                // returns 200 bytes.
                if (SizeRead != BufferSize)
                {
                    // there's nothing left to read. return the remaining buffer
                    var finalBuffer = new byte[SizeRead];
                    Array.Copy(buffer, finalBuffer, SizeRead);
                    return finalBuffer;
                }
                // return the buffer as is
                return buffer;
            }
            catch (Exception ex)
            {
                // Only the message is kept in the FaultException, so service callers see that
                // text.
                throw new FaultException(ex.Message);
            }
        }

		/// <summary>
		/// With an empty base path, the current directory plus a separator is used as the prefix.
		/// The comparison is a case-insensitive prefix match on the fully resolved paths.
		/// </summary>
		private static bool IsInsideFolder(string basePath, string filePath)
		{
			string baseFull = string.IsNullOrEmpty(basePath)
				? Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar
				: Path.GetFullPath(basePath);
			return Path.GetFullPath(filePath).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Creates the folder if needed and returns path\FileName, with a backslash always inserted
		/// between them.
		/// </summary>
		public static string getPDFDirectoryPath(string FileName, string path)
		{
			if (!Directory.Exists(string.Format(@"{0}", path)))
			{
				DirectoryInfo dir = Directory.CreateDirectory(string.Format(@"{0}", path));
			}

			return string.Format(@"{0}\{1}", path, FileName);
		}
    }
	
	

	/// <summary>
	/// Two clients are equal when code, name, segment and family code all match.
	/// </summary>
	public class ListComparer : System.Collections.Generic.IEqualityComparer<ClientDetail>
	{
		public bool Equals(ClientDetail obj1, ClientDetail obj2)
		{
			if (obj1.CLientCode == obj2.CLientCode &&
				obj1.Clientname == obj2.Clientname &&
				obj1.Segment == obj2.Segment &&
				obj1.FamilyCode == obj2.FamilyCode)
			{
				return true;
			}
			else
			{
				return false;
			}
		}


		/// <summary>
		/// The hash uses only the client code, which equal objects share, so Distinct and similar
		/// calls group them correctly; a null code hashes as an empty string.
		/// </summary>
		public int GetHashCode(ClientDetail obj1)
		{
			return (obj1.CLientCode ?? "").GetHashCode();
		}
	}
}
