/*
 * Appends a block of details about an exception to a log file under the application's base
 * directory, and reports whether the write succeeded. WriteErrorLog first calls GetCustomFileName,
 * which makes sure the log folder exists and then asks CreateFile for a file name built from that
 * folder and the current time. The message formats come from StringTable by numeric key. One
 * static writer is shared across calls, so the method is marked synchronized.
 */
using System;
using System.Web;

using System.IO;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;

using System.Web.UI;
using System.Web.UI.WebControls;
using App.Packaging;

namespace FenraTo.Web.Error
{
    public class LDException
    {
        /// <summary>
        /// Shared by every call to WriteErrorLog. The Synchronized attribute keeps two threads from
        /// reassigning or closing it at the same time.
        /// </summary>
        private static StreamWriter _streamWriter;

        public LDException()
        {
        }

        /// <summary>
        /// Creates Error Log for logging the exception. 
        /// </summary>
        /// <param name="objException">Exception to be logged</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool WriteErrorLog(Exception objException)
        {
            string strPath;
            bool objStateKeeper = false;
            string strErrMsg = string.Empty;

            // Any exception in this block makes the method return false instead of propagating,
            // and that includes an exception with a null Source, TargetSite or StackTrace.
            try
            {
                strPath = GetCustomFileName();
                // The true argument opens the file in append mode, so each logged exception adds a
                // block after the earlier ones.
                _streamWriter = new StreamWriter(strPath, true);
                _streamWriter.WriteLine(string.Format(StringTable.ReadString(13335), objException.Source.Trim()));
                _streamWriter.WriteLine(string.Format(StringTable.ReadString(13374), objException.TargetSite.DeclaringType.FullName.Trim()));
                _streamWriter.WriteLine(string.Format(StringTable.ReadString(13413), objException.TargetSite.Name));
                _streamWriter.WriteLine(string.Format(StringTable.ReadString(13452), DateTime.Now.ToLongTimeString()));
                _streamWriter.WriteLine(string.Format(StringTable.ReadString(13491), DateTime.Now.ToShortDateString()));
                _streamWriter.WriteLine(string.Format(StringTable.ReadString(13530), Environment.UserName));
                _streamWriter.WriteLine(string.Format(StringTable.ReadString(13569), objException.Message));
                _streamWriter.WriteLine(string.Format(StringTable.ReadString(13608), objException.StackTrace.Trim()));
                // Writes a fixed closing line after the fields, which ends this exception's block.
                _streamWriter.WriteLine(StringTable.ReadString(13647));
                _streamWriter.Flush();
                _streamWriter.Close();

                objStateKeeper = true;
            }
            catch (Exception)
            {
                objStateKeeper = false;
            }
            finally
            {
                // Closing again after the Close in the try block has no further effect. If the
                // constructor threw, the field still refers to the writer from an earlier call.
                if (_streamWriter != null)
                {
                    _streamWriter.Close();
                }
            }

            return objStateKeeper;
        }

        /// <summary>
        /// Create the error log file name
        /// </summary>
        /// <returns>File Name as string</returns>
        private static string GetCustomFileName()
        {
            string strCustomSubFolder1 = string.Empty;
            // Builds the log folder path by appending a fixed folder name to the application's
            // base directory.
            string strFolderName = System.AppDomain.CurrentDomain.BaseDirectory + StringTable.ReadString(13791);

            if (Directory.Exists(strFolderName))
            {
                return CreateFile(strFolderName);
            }
            else
            {
                // Creates the folder on first use, so CreateFile always receives a folder that
                // exists.
                Directory.CreateDirectory(strFolderName);         
                return CreateFile(strFolderName);
            }
        }

        /// <summary>
        /// Create a file on the folder passed as a parameter
        /// </summary>
        /// <param name="strFolderName">Folder where file is to be created</param>
        /// <returns>File Name as string</returns>
        private static string CreateFile(string strFolderName)
        {
            // The name combines the folder with DateTime.Now through a format string. Whether
            // calls at different times share a file depends on which parts of the time that format
            // uses.
            string strFileName = string.Format(StringTable.ReadString(13804), strFolderName, System.DateTime.Now);

            if (!File.Exists(strFileName))
            {
                // OpenOrCreate followed by an immediate Close leaves an empty file. The caller
                // then appends to it.
                FileStream objFileStream = new FileStream(strFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                objFileStream.Close();
            }

            return strFileName;
        }

    }
}
