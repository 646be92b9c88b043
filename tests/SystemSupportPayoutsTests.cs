/*
 * Checks the beneficiary, POA, payout, direct payout, CTCL and portfolio transfer operations of
 * the SystemSupport service. Each test first calls Reset, which writes its lines to the shared
 * upload z6.txt, deletes all Z6 rows across the tables involved, and seeds two clients with DP
 * accounts, two scrips, NSE trades in settlements 61 and 62, a pledge, ledger balances and master
 * rows. Operations then read z6.txt by name. T unpacks a result table, Eq compares one column row
 * by row with DBNull read as null, and Line returns the last line of the file an operation names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;
using static Xunit.Assert;

namespace Tests
{
    public class SystemSupportPayoutsTests
    {
        const string Svc = "Services/SystemSupport.svc";
        const string F = "z6.txt";

        static XElement C(string op, params object[] a) => Site.Call(Svc, op, Site.Login(), a);
        static DataTable T(string op, params object[] a) => C(op, a).Unzip<DataTable>(op + "Result");
        static void Eq(DataTable t, string c, params object[] v) => Equal(v, t.Rows.Cast<DataRow>().Select(r => r[c] is DBNull ? null : r[c]));
        static string V(string op, params object[] a) => C(op, a).Value(op + "Result");
        static string Line(string op, params object[] a) => System.IO.File.ReadAllLines(Site.DownloadFile(V(op, a))).Last();
        /// <summary>
        /// Builds one delete per table; for example Del("dpid", "beninvalid") gives delete from
        /// beninvalid where dpid like 'Z6%';
        /// </summary>
        static string Del(string col, params string[] tables) => string.Concat(tables.Select(t => "delete from " + t + " where " + col + " like 'Z6%';"));

        static void Reset(params string[] lines)
        {
            Site.Upload(F, lines);
            // Z6A nets 10 − 3 = 7 in settlement 61 and 8 in settlement 62, and Z6B nets 5 in 61.
            // The firm Z6 master rows Z6E and Z6Q must stay out of the firm 01 lists checked
            // later.
            Site.Sql(Del("clientcode", "clientdpaccount", "clientmaster", "dematinout", "trades", "openingstock", "ledger", "pledgestock") + Del("scripcode", "scripmaster") +
                Del("dpid", "beninvalid") + Del("poaid", "poaidmaster") + Del("exchangecode", "ctclterminal", "exchangemaster") + Del("dpcode", "dpmaster") + Del("branchcode", "branchmaster") + Del("firmnumber", "multicompany") + @"
insert into clientmaster values ('01', 'Z6A', 'Z6 A'), ('01', 'Z6B', 'Z6 B'); insert into clientdpaccount values ('01', 'Z6A', 'Z6D', 'B1', true, true), ('01', 'Z6B', 'Z6D', 'B2', true, false);
insert into scripmaster values ('Z6S', 'Z6', 'Z6I', 'NSE'), ('Z6T', 'Z6', 'Z6J', 'BSE'); insert into poaidmaster values ('01', 'Z6', 'Z6P');
insert into trades (firmnumber, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) select '01', 'NSE', 'Z6', s, current_date, c, 'Z6S', q, r
 from (values (61, 'Z6A', 10, 2), (61, 'Z6A', -3, 1), (61, 'Z6B', 5, 1), (62, 'Z6A', 8, 1)) v(s, c, q, r);
insert into dematinout (firmnumber, transdate, clientcode, scripcode, trantype, quantity, source) values ('01', current_date, 'Z6A', 'Z6S', 'I', 1, 'OPENING');
insert into pledgestock (firmnumber, pledgecode, clientcode, scripcode, quantity) values ('01', 'Z6', 'Z6A', 'Z6S', 2);
insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', current_date, 'Z6B', 500), ('01', current_date, 'Z6A', -200);
insert into ctclterminal values ('01', 'Z6X', 'T1', 'ID1', 'Z6A'), ('01', 'Z6X', 'T2', null, 'Z6B');
insert into openingstock values ('01', 'P', 'Z6A', 'Z6T', 1, 0); insert into multicompany values ('Z6', 'Z6'); insert into exchangemaster values ('Z6X', 'Z6 X');
insert into dpmaster values ('01', 'B', 'Z6D', 'Z6 D'), ('Z6', 'B', 'Z6E', 'e'); insert into branchmaster values ('01', 'Z6R', 'Z6 R'), ('Z6', 'Z6Q', 'q')");
        }

        [Fact]
        public void BeneficiaryUpload()
        {
            Reset("Z6D|B1|Z6I|10", "Z6D|B2|Z6J|5", "Z6D|B9|Z6I|7");
            var rows = C("GetBenupload", "tcXmlfile", F).Unzip<List<Beneficiaryupload>>("GetBenuploadResult");
            // Lines map through DP id and beneficiary id: B1 to Z6A, B2 to Z6B, and B9 to no
            // client.
            Equal(new[] { "Z6A", "Z6B", null }, rows.Select(r => r.ClientCode));
            // Only the B1 line both maps to a client and carries the NSE scrip Z6I, which matches
            // the count of 1.
            Equal("1 holdings booked", V("Execubentoclient", "tcXmlfile", F, "_listExch", new List<BenExchlist> { new BenExchlist { ExchangeCode = "NSE", Selected = true } }));
            // Only the third, unmapped row is passed in, and it comes back with that remark.
            Equal("Client not mapped", Single(C("SaveInvalidBenfecRec", "objlstbenup", rows.Skip(2).ToList(), "lcOption", "Z6").Unzip<List<Beneficiaryupload>>("SaveInvalidBenfecRecResult")).Remarks);
            Eq(T("CheckClientCode", "tcClientcode", "Z6A"), "dpid", "Z6D");
            // Z6E belongs to firm Z6, which leaves Z6D as the single Z6 DP code.
            Equal("Z6D", Single(T("GetBenDPlist").Select("dpcode like 'Z6%'"))["dpcode"]);
            Eq(T("GetCompDetails"), "firmnumber", "01");
            // An unknown client gives no table at all.
            Null(T("CheckClientCode", "tcClientcode", "Z6X"));
        }

        [Fact]
        public void PoaSebiMtfOpening()
        {
            Reset("Z6D|B1|Z6I|10", "Z6D|B2|Z6J|5");
            Site.Upload("z6p", "Z6D|B1|Z6I|4");
            Eq(T("getDPIDdetails", "lcOptionName", "Z6"), "poaid", "Z6P");
            Eq(T("PoaBenimpo", "tcFilename", F, "tcPoacode", "Z6P", "cMarginFileName", "z6p", "nIgnorenonpoa", 1), "pledged", true);
            Site.Upload(F, "P|Z6A|Z6S|3", "D|Z6A|Z6S|9", "P|Z6X|Z6S|2", "P|Z6A|Z6T|1");
            // The D line fails the P operation and Z6T is a BSE scrip; the Z6X line is kept even
            // though Z6X is not a client.
            Eq(T("GetSebiMtfdata", "tcExchange", "NSE", "tcfilename", F, "tcOperation", "P"), "quantity", 3m, 2m);
            // The single row seeded with source OPENING is the one deleted.
            Equal("1 opening demat rows deleted", V("ExProcDeleteOpeningDet"));
        }

        [Fact]
        public void Payout()
        {
            Reset();
            // s[9] is the tdLedgerupto value, which is reused below.
            var s = new object[] { "tcExchangecode", "NSE", "tcBooktypecode", "Z6", "tnSettlement", 61, "tcFilename", F, "tdLedgerupto", DateTime.Today, "tnAdjustPledgeqty", 1, "tcPayoutxmlfile", F };
            Eq(T("Payoutupload", s), "payoutqty", 5m);
            Eq(T("SavePayoutupload", s), "beneficiaryid", "B1");
            // Both settlement 61 holdings are listed: Z6A's 10 − 3 = 7 and Z6B's 5.
            Eq(T("DirectPayoutupload", s), "payoutqty", 7m, 5m);
            // The text joins Z6A's DP id with its ledger balance of -200.
            Contains("Z6D-200.0000", V("getClientmasterdetails", "tcClientcode", "Z6A", "tdLedgerupto", s[9]));
            Eq(T("getClientlisttable", "tcMainfilter", "Z6"), "clientcode", "Z6A", "Z6B");
        }

        [Fact]
        public void DirectPayoutPortfolio()
        {
            Reset("NSE|61|Z6A|Z6S|4", "NSE|61|Z6Q|Z6S|2", "BSE|61|Z6B|Z6T|3");
            // Z6Q is not a client, so its name is null, and Eq expects it that way.
            Eq(T("getDirectPayoutddetails", "fileName", F), "clientname", "Z6 A", null, "Z6 B");
            Equal("Z6 R", Single(T("getBranchCode").Select("branchcode like 'Z6%'"))["branchname"]);
            Eq(T("getAutobenformula", "fileName", F), "beneficiaryid", "B1", null, "B2");
            // Two of the three lines map to clients; the Z6Q line is not saved.
            Equal("2 direct payout rows saved", V("SaveDirectpayout", "fileName", F));
            var p = new modDirectPayoutparam { ExchangeCode = "NSE", SettlementNo = 61, AsOnDate = DateTime.Today, FileName = F };
            Equal("Z6A,Z6S,4.0000,Z6D,B1", Line("ExportDirectpayout", "param", p));
            p.ExchangeCode = "BSE";
            // Switching to BSE picks Z6B's Z6T line, which is written with quantity -3.
            Equal("Z6B,Z6T,-3.0000", Line("ExportNotionalDemat", "param", p));
            // The last line is T1's, carrying its id ID1 and its client Z6A.
            Equal("A,T1,ID1,Z6A,", Line("CtclExport", "tcExchange", "Z6X", "tcOperation", "A", "tnchkSuccessflag", 1));
            Equal("Z6 X", Single(T("getExchangeSecurityCode").Select("exchangecode = 'Z6X'"))["exchangename"]);
            Site.Sql("insert into openingstock values ('01', 'P', 'Z6A', 'Z6S', 3, 10)");
            // Z6A's settlement 61 net of 7 moves at (10 × 2 − 3 × 1) / 7 = 17 / 7 = 2.4286.
            Equal("Z6A,Z6S,7.0000,2.4286", Line("Myportfoliotransfer", "tnTrfsettlement", 61, "tnOnlyPortclient", 1, "tcExchangecode", "NSE", "tlOnlyFile", false));
            // The opening stock becomes 3 + 7 = 10 at (3 × 10 + 17) / 10 = 4.7.
            Eq(Site.Sql("select quantity || '@' || rate q from openingstock where scripcode = 'Z6S'"), "q", "10.0000@4.7000");
            Site.Sql("update trades set quantity = -4 where clientcode = 'Z6A' and settlementno = 62");
            V("Myportfoliotransfer", "tnTrfsettlement", 62, "tcExchangecode", "NSE", "tlOnlyFile", false);
            // After settlement 62 is turned into a sale of 4, the transfer leaves the 4.7 rate
            // unchanged.
            Eq(Site.Sql("select rate from openingstock where scripcode = 'Z6S'"), "rate", 4.7m);
        }
    }
}
