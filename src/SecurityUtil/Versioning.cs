using System;
using System.IO;
using System.Reflection;

namespace SecurityUtil
{
    /// <summary>The client's update check (AddonService.UpdateAvailable): loads the site library and the control library, and reads their versions.</summary>
    public class Versioning
    {
        string latest = "", package = "";

        public string ErrorMessage { get; private set; } = "";

        public bool LoadDll(string path) => Version(path) != null;

        /// <summary>Names the client's package; false when the path has no file name.</summary>
        public bool SetFileName(string path)
        {
            package = Path.GetFileName(Local(path));
            ErrorMessage = package == "" ? "No file name" : "";
            return package != "";
        }

        /// <summary>The control library's file, null (ErrorMessage set) when it can't be read as an assembly.</summary>
        public Library LoadSilverlightLD(string path) => Version(path) == null ? null : new Library(File.ReadAllBytes(Local(path)));

        public string GetLatestVersion() => latest;

        static string Local(string path) => (path ?? "").Replace('\\', '/');

        string Version(string path)
        {
            try
            {
                return latest = AssemblyName.GetAssemblyName(Local(path)).Version.ToString();
            }
            catch (Exception e)
            {
                ErrorMessage = e is FileNotFoundException ? "File Not Found" : e.Message;
                return null;
            }
        }

        public class Library
        {
            readonly byte[] bytes;

            public Library(byte[] data)
            {
                bytes = data;
            }

            public byte[] ReadFileBytes() => bytes;
        }
    }
}
