using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace FenraTo.Web
{
    /// <summary>Unpacks the zipped input of the error mail (ErrorMailService); LdUploadService holds one and calls nothing on it.</summary>
    public class Wrapper
    {
        public MemoryStream[] GetViaZipInput(MemoryStream vMemoryStream)
        {
            var entries = new List<MemoryStream>();
            using (var zip = new ZipInputStream(vMemoryStream) { IsStreamOwner = false })
                while (zip.GetNextEntry() != null)
                {
                    var entry = new MemoryStream();
                    zip.CopyTo(entry);
                    entry.Position = 0;
                    entries.Add(entry);
                }
            return entries.ToArray();
        }
    }
}
