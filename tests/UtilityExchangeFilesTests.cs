/*
 * Tests exchange file imports of the utility service: book type transfers, scrip creation, license
 * flags, auctions, lien, strike modification, segregation, DPC9 conversion and deletions. The
 * constructor removes every row whose text contains UW7 from ten tables. It then seeds settlement
 * 7 of book B on exchange UW7, service tax setups, pledged stock, four clients with UW7A inactive,
 * and UW7C trades of 5, −2 and −1. C calls an operation, T takes a column by index, V reads a
 * string result, L reads a file's last line, U uploads lines as uw7 and returns the name, and W
 * asserts that exactly one listed value contains UW7.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Xunit;
using static Xunit.Assert;

namespace Tests
{
    public class UtilityExchangeFilesTests
    {
        const string Svc = "Services/UtilityService.svc";
        static DateTime D = new DateTime(2001, 2, 3);
        static System.Xml.Linq.XElement C(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        /// <summary>
        /// Columns are taken by position, so column 0 is whatever the service returns first.
        /// </summary>
        static object[] T(string op, int c, params object[] a) => C(op, a).Unzip<DataTable>(op + "Result").Rows.Cast<DataRow>().Select(r => r[c]).ToArray();
        static string V(string op, params object[] a) => C(op, a).Value(op + "Result");
        /// <summary>
        /// Only the last line is compared, which skips any header lines.
        /// </summary>
        static string L(string f) => System.IO.File.ReadAllLines(Site.DownloadFile(f)).Last();
        /// <summary>
        /// Every U call uses the name uw7. Tests that need a second file upload it under uw7n or
        /// uw7e instead.
        /// </summary>
        static string U(params string[] l) => Site.Upload("uw7", l);
        static void W(string o) => Equal("UW7", Single(T(o, 0).Where(x => $"{x}".Contains("UW7"))));
        public UtilityExchangeFilesTests()
        {
            // Matching on x::text finds UW7 in any column, so rows of firm UW7 are removed as well
            // as rows with UW7 codes.
            Site.Sql(string.Concat("scripmaster scripbooktype trades pledgestock settlementmaster exchangesetup clientmaster booktypemaster clearingcode multicompany".Split(' ')
                .Select(t => "delete from " + t + " x where x::text like '%UW7%';")) + @"insert into scripmaster values('UW7A','');
insert into settlementmaster values('01','UW7','B',7,'2001-2-1','2001-2-3',null,'2001-2-5');
insert into exchangesetup(firmnumber,cexchangecode,coperation,nservicetax)values('01','UW7','C',18),('UW7','UW7','C',0);
insert into booktypemaster values('UW7','N','');insert into clearingcode values('01','UW7',''),('UW7','UW7','');insert into multicompany values('UW7','');
insert into pledgestock values(default,'01','UW7','UW7C','A',10,true);
insert into clientmaster values('UW7','UW7A',''),('UW7','UW7C',''),('01','UW7D',''),('01','UW7E','');update clientmaster set active=false where clientcode='UW7A';
insert into trades(firmnumber,exchangecode,segment,tradedate,clientcode,terminalcode,scripcode,quantity,rate)
select '01','UW7',s,'2001-2-3','UW7C','T','A',q,1 from(values('CM',5),('CM',-2),('FO',-1))v(s,q)");
        }

        [Fact]
        public void BookTypes()
        {
            // Both lines are counted as transferred, including UW7B, which is not seeded.
            Equal("2 scrips transferred", V("TransferNseBooktype", "tcFilename", U("UW7A|X", "UW7B|Y"), "tcExch", "UW7"));
            Site.Upload("uw7n", "UW7A|A|I|50");
            // The NSE file is uploaded first under its own name. The BSE line creates UW7C on BSE
            // with 5.
            Equal("UW7C,C,BSE,5", L(V("BSENseScripcreation", "tcBSEFilename", U("UW7C|C|I|5"), "tcNSEfilename", "uw7n")));
            // Of UW7A and UW7Z, only the seeded UW7A is updated.
            Equal("1 scrips updated", V("AddLicenseAct", "lcFileName", U("UW7A,L", "UW7Z,L"), "tcFileType", "CSV"));
        }

        [Fact]
        public void Auctions()
        {
            // The shared arguments end with the name tnCreditcloseout. Each call appends its
            // value: 0 for NSE and 1 for BSE.
            var a = new object[] { "tcExchangecode", "UW7", "tcBooktypecode", "B", "tnSettlement", 7, "tcAuctionfile", U("UW7C|A|10|100"), "tnCreditcloseout" };
            Equal("UW7C|Auction A|1015.0000|05/02/2001", L(C("NseAuctionFileTransfer", a.Concat(new object[] { 0, "tnPenaltyamount", 5, "tnSttcharges", 1 }).ToArray()).Value("tcFileName")));
            // −1180 equals −(10 × 100) × 1.18, in line with the 18 seeded as service tax for firm
            // 01.
            Equal(-1180m, Single(T("BseAuctionFileTransfer", 2, a.Concat(new object[] { 1, "tcExchangeOperation", "C", "tnChargeServicetax", 1 }).ToArray())));
        }

        [Fact]
        public void LienStrikeSeg()
        {
            // Of the two uploaded lines, only pledgee P's line for UW7C counts, giving −2 against
            // the 10 pledged units seeded.
            Equal(-2m, Single(T("GetCitiBankLienDetails", 4, "tcFilename", U("P|UW7C|A|8", "X|C|A|9"), "tcpledgeedpid", "P", "tcpledgeedpcode", "UW7")));
            Site.Upload("uw7e", "C|UW7O1|10|5", "C|X|1|1");
            // The existing position file and the adjusted upload give −10 and 11 for symbol UW7O.
            // The X line does not appear.
            Equal(new object[] { -10m, 11m }, T("GetAutoStrikemodification", 2, "tcExistingpositionfile", "uw7e", "tcAdjustedpositionfile", U("C|UW7O2|11|4"), "tcSymbol", "UW7O"));
            W("getCCLookup");
            // Only the UW7 line is imported.
            Equal("1 rows imported", V("importSegregationalloresponse", "tcCCcode", "UW7", "tcFilename", U("UW7|C|5|", "X|E|1|")));
        }

        [Fact]
        public void Dpc9()
        {
            W("GetExchBooktype");
            W("Getsetupparam");
            Equal("UW7", Single(T("getExchDPC9", 0, "tdTransactiondate", D)));
            // The DPC9 upload has lines for books N and C plus an unrelated X line.
            U("N|I|C|9|2001-2-3", "C|I|E|5|2001-2-3", "X|I|Y|1|2001-2-3");
            var f = C("Getdpc9file", "mlistdpc9", C("GetDPc9convert", "tcExhange", "UW7", "tnSettlement", 7, "tcDp9file", "uw7", "tdStarddt", D, "tdEnddate", D,
                "tcBooktype", "N", "tcCDSLBooktype", "C").Unzip<List<Dpc9fileconvert>>("GetDPc9convertResult"));
            Equal("UW7,7,E,I,5", L(f.Value("tcdpc9file")));
            // 14 = 9 + 5 from the N and C lines, with the X line excluded.
            Equal(14m, Single(f.Unzip<List<Dpc9fileconvert>>("vFileDetail")).Quantity);
        }

        [Fact]
        public void Deletions()
        {
            var d = C("getDeletDayData", "Firmnumber", "01", "tcFormoption", "CM", "tdStartdate", D, "tdEnddate", D).Unzip<List<tblDeleteDay>>("getDeletDayDataResult");
            // The CM day data lists the 5 and −2 trades as quantities 5 and 2, and the FO trade is
            // excluded.
            Equal(new[] { 5m, 2m }, d.Select(r => r.Quantity));
            // Submitting both rows deletes one trade and reports the other as skipped.
            Matches("1 trades deleted.*Skipped", V("ExProcDelDayData", "vDelDemaEntyExParm", d, "tdStartDate", D, "TranType", "B"));
            W("getFirmNum");
            // One inactive client, UW7A of firm UW7, is deleted.
            Equal("1", V("delInactiveClient", "FirmNum", "UW7"));
            // Codes separated by comma and space are both deleted.
            Equal("2 clients deleted", V("delClientList", "cClientCode", "UW7D, UW7E"));
        }
    }
}
