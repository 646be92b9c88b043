/*
 * Tests post to the site's upload endpoints through the Site helpers, then check the results on
 * disk, in the error log and in the database. The haircut handler receives a file in numbered
 * packages, which land in the BAK folder that Bak resolves. DoUpload takes either a plain file
 * name or a name whose fields, split by ~||~, select a table and a mode.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>The upload paths: the haircut file in packages, and the upload service.</summary>
    public class UploadTests
    {
        const string HairCut = "Handler/ImportHairCut.ashx?filepath=C%3A%5Cin&filename=";

        /// <summary>
        /// GetFullPath folds the ".." segments, so File checks get one absolute path.
        /// </summary>
        static string Bak(string name) => Path.GetFullPath(Path.Combine(Site.DownloadFile(""), "../../DownloadServices/BAK", name));

        [Fact]
        public void HairCutFileComesInPackages()
        {
            Site.Post(HairCut + "uphc.txt&packageNumber=0", "A");
            Site.Post(HairCut + "uphc.txt&packageNumber=1", "B");
            Assert.Equal("AB", File.ReadAllText(Bak("uphc.txt")));
            // Package 0 starts the file afresh, so "AB" becomes "C" rather than "ABC".
            Site.Post(HairCut + "uphc.txt&packageNumber=0", "C");
            Assert.Equal("C", File.ReadAllText(Bak("uphc.txt")));
        }

        [Fact]
        public void HairCutFileNameOutsideTheFolderIsLoggedAndNoPackageNumberFails()
        {
            // The name decodes to "../uphc-out.txt", outside BAK, so the handler answers 500 and
            // writes nothing.
            Assert.StartsWith("500", Site.Post(HairCut + "..%2Fuphc-out.txt&packageNumber=0", "X"));
            Assert.False(File.Exists(Bak("../uphc-out.txt")));
            // The error log is per day, named by the yyyyMMdd date.
            string log = Path.Combine(Site.DownloadFile(""), "../Log/" + DateTime.Today.ToString("yyyyMMdd") + "_UploadHairCutFile_Error.txt");
            Assert.Contains("File name is not valid: ../uphc-out.txt", File.ReadAllText(log));
            // A request with no packageNumber also answers 500.
            Assert.StartsWith("500", Site.Post(HairCut + "uphc.txt", "X"));
        }

        [Fact]
        public void DoUploadOfAPlainFileNameAnswersWithItsError()
        {
            var reply = Site.Call("LdUploadService.svc", "DoUpload", null, "vFilename", "up.txt", "vContent", new byte[] { 1 }, "vAppend", false);
            // Only the fixed prefix is checked, since the error text follows it.
            Assert.StartsWith("Không thể upload file ! Lỗi : ", reply.Value("vErrorSC"));
        }

        [Fact]
        public void DoUploadToATableTakesATextTypeAndReleasesItsConnection()
        {
            // "localhost" gives these calls a connection pool of their own: a connection given back is taken by the next call.
            string mark = "up" + Guid.NewGuid().ToString("N");
            Func<string, string> upload = mode => Site.Call("LdUploadService.svc", "DoUpload", null, "vFilename",
                "x~||~fenra~||~Fenra#2026~||~localhost:5432/fenrato~||~pdf~||~" + mark + "~||~MOD~||~" + mode, "vContent", new byte[] { 1 }, "vAppend", false).Value("vErrorSC");
            Assert.Equal("Upload file thành công !", upload("InsertOverwrite"));
            upload("Append");
            upload("Append");
            // pg_backend_pid excludes this checking session. One connection remains for three
            // calls, so each call handed its connection back.
            Assert.Equal(1, Site.Sql("select pid from pg_stat_activity where pid <> pg_backend_pid() and query like :m", "m", "%" + mark + "%").Rows.Count);
        }
    }
}
