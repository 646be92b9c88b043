using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using BLL;
using Model;

namespace FenraTo.Web.Services
{
    public partial class LDSifiService
    {
        /// <summary>Fetches the file source names from the exchange file site (settings SifiFtpPath, SifiFtpUser, SifiFtpPassword), under the folder
        /// tag names and, when dated, the date's folder (ddMMyyyy), into target. False, with the failure text in the log, when it can't.</summary>
        bool TryDownloadSifi(modUser user, string exchange, string source, string target, bool dated, DateTime? date, string tag, string logText, string failureText)
        {
            string path = string.Join("/", new[] { tag, dated && date.HasValue ? date.Value.ToString("ddMMyyyy") : "", (source ?? "").Replace('\\', '/').Trim('/') }
                .Where(part => !string.IsNullOrWhiteSpace(part)));
            try
            {
                FileDownloader.Fetch(bllBase.WebConfigVal(user, "SifiFtpPath") + path, bllBase.WebConfigVal(user, "SifiFtpUser"), bllBase.WebConfigVal(user, "SifiFtpPassword"), target);
                return true;
            }
            catch (WebException error)
            {
                bllBase.WriteLog("Logs", string.Join(" ", exchange, logText, failureText, path, error.Message), isForceWrite: true);
                return false;
            }
        }

        /// <summary>The unpacked file of a zip (its first entry) or gzip at path, beside it; a file that isn't packed comes back as it is, and "" when nothing came out.</summary>
        string DecompressGzip(string path)
        {
            byte[] head = new byte[2];
            using (FileStream file = File.OpenRead(path))
                file.Read(head, 0, 2);
            string folder = Path.GetDirectoryName(path);
            if (head[0] == 'P' && head[1] == 'K')
                using (ZipArchive zip = ZipFile.OpenRead(path))
                {
                    ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => e.Length > 0);
                    if (entry == null)
                        return "";
                    string target = Path.Combine(folder, entry.Name);
                    entry.ExtractToFile(target, true);
                    return target;
                }
            if (head[0] == 0x1f && head[1] == 0x8b)
            {
                string target = Path.Combine(folder, Path.GetFileNameWithoutExtension(path));
                using (var gzip = new GZipStream(File.OpenRead(path), CompressionMode.Decompress))
                using (FileStream file = File.Create(target))
                    gzip.CopyTo(file);
                return target;
            }
            return path;
        }
    }
}
