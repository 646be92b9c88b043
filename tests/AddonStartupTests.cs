/*
 * Tests start-up, role and file operations of the add-on service. StartUp walks through a client's
 * start sequence: connection check, firm details with setup URIs, version lookup, menu audit and
 * update check. The update check runs twice: once with the library file deleted, and once after
 * the test assembly has been copied to that path. Roles checks combinations of rights, and Files
 * checks exchange file-name formatting and the zipping of uploaded files.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BLL;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests
{
    public class AddonStartupTests
    {
        const string Svc = "Services/AddonService.svc";

        static XElement C(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);

        [Fact]
        public void StartUp()
        {
            // Setup parameters are seeded under two different financial years, so only one of the
            // two URIs is expected back.
            Site.Sql("delete from auditmenu where mainmenu = 'AD2'; delete from versionmaster where remarks = 'AD2'; delete from setupparameters where parametervalue like 'AD2_';" +
                "insert into setupparameters values ('01', '2026-2027', 'ReportURI', 'AD2r'), ('01', '2025-2026', 'ChatURI', 'AD2c');" +
                "insert into versionmaster values ('90.2', '2000-01-01', 'AD2'), ('0.1', '2000-01-01', 'AD2')");
            Assert.StartsWith("Success", C("CheckConn").Value("CheckConnResult"));
            var g = C("GetFirmDetails", "cUpdaterVersionNo", "1");
            // The report URI seeded under one year comes back, while the chat URI seeded under the
            // other year reads as empty.
            Assert.Equal(new[] { "Fenra Securities", "AD2r", "" }, new[] { "tcBrokerName", "ReportURI", "ChatURI" }.Select(n => g.Value(n)));
            // Starting from 90.1, the higher 90.2 must be reported; 0.1 is lower.
            Assert.Equal("90.2", C("GetNewVersionNo", "vApplicationName", "LD", "vCurrentVersionNo", "90.1").Value("GetNewVersionNoResult"));
            C("OptionHistory", "MainMenu", "AD2", "MenuName", "AD2M", "nAspUniqueid", 7);
            Assert.Equal("AD2M:7", Site.Sql("select menuname || ':' || aspuniqueid from auditmenu where mainmenu = 'AD2'").Rows[0][0]);
            // The library path is resolved and the file removed, so the first update check finds
            // no file.
            var lib = Site.DownloadFile("../../LDWebControls.dll");
            File.Delete(lib);
            XElement U() => C("UpdateAvailable", "CurrentVersion", "0.0.0.9", "XAPFileName", "LD.xap");
            string R(XElement e, string v) => e.Value("UpdateAvailableResult") + " " + e.Value(v);
            Assert.Equal("false File Not Found", R(U(), "ErrorMessage"));
            // The test assembly is copied in as the update payload, and the reply must carry its
            // bytes in Base64.
            File.Copy(typeof(Site).Assembly.Location, lib);
            Assert.Equal("true " + Convert.ToBase64String(File.ReadAllBytes(lib)), R(U(), "UpdateFile"));
        }

        [Fact]
        public void Roles()
        {
            Site.Sql("delete from firmrights where menuname like 'AD2%'; insert into firmrights values ('01','fenra','AD2A',true,true,false,false), ('01','fenra','AD2E',true,true,false,true)");
            // AD2X has no firmrights row, so the Add result depends only on the flags seeded for
            // AD2A and AD2E.
            Assert.Equal("Add", C("CommonRolesDetails", "AddRole", "AD2A", "EditRole", "AD2E", "DeleteRole", "AD2X").Value("CommonRolesDetailsResult"));
            // Naming AD2E as the delete role adds Delete; AD2E's last flag is true, while AD2A's
            // is false.
            Assert.Equal("AddDelete", C("GetRolesDetails", "AddRole", "AD2A", "EditRole", "AD2A", "DeleteRole", "AD2E").Value("GetRolesDetailsResult"));
        }

        [Fact]
        public void Files()
        {
            // The row with an empty third field is expected to match. Its pattern formats the date
            // as ddMMyy and then appends the settlement number.
            Site.Sql("delete from exchfilename where exchangecode = 'AD2'; insert into exchfilename values ('AD2', 'M', '', '', '', 'AD2_{0:ddMMyy}_{1}', 'CSV'), ('AD2', 'M', 'X', '', '', 'x', 'x')");
            var f = C("getExchfilename", "tcExchange", "AD2", "tdTransactiondate", new DateTime(2026, 6, 5), "tcFileType", "M", "tcBooktypecode", "N", "tnSettlement", 7);
            // ddMMyy turns the transaction date into 050626 and settlement 7 fills {1}; the format
            // column must read CSV.
            Assert.Equal("AD2_050626_7 CSV", f.Value("getExchfilenameResult") + " " + f.Value("tcFileFormat"));
            var names = new[] { "AD2a", "AD2b" };
            var list = names.Select(n => Site.DownloadFile(Site.Upload(n, n))).ToList();
            // The list of local paths is serialized and compressed into AD2l, which DownloadPdfZip
            // then reads by name.
            File.WriteAllBytes(Site.DownloadFile("AD2l"), Compressor.getCompressByteArray(Serialization.Server.Serialize(list), ""));
            var zip = C("DownloadPdfZip", "FileName", "AD2l").Value("DownloadPdfZipResult");
            using (var z = new ZipFile(Site.DownloadFile(C("FiletoClszip", "mZipFileLocation", zip).Value("FiletoClszipResult"))))
                Assert.Equal(names, z.Cast<ZipEntry>().Select(e => e.Name));
            // A name containing .. must be refused with a SOAP fault carrying this message.
            Assert.Equal("Invalid file name.", Assert.Throws<SoapFault>(() => C("DownloadPdfZip", "FileName", "../x")).Message);
        }
    }
}
