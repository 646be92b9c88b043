using System;
using System.Data;
namespace BLL
{
    public static class XmlFileWriter
    {
        /// <summary>Appends the text to today's log named after name, in App_Data/Log under the site, whatever the WriteLog setting.</summary>
        public static void FileWrite(string name, string text)
        {
            bllBase.WriteLog("App_Data/Log", text, "_" + name + ".txt", isForceWrite: true);
        }

        /// <summary>Writes the data set as XML into the download folder under the name; returns its path.</summary>
        public static string DataSetToXml(DataSet data, string name)
        {
            string path = bllBase.getDownloadPath(System.IO.Path.GetFileName(name));
            data.WriteXml(path);
            return path;
        }
    }
}
