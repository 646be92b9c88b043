/*
 * Exercises the data service's notional profit-and-loss, holding, collateral, report mail, pool
 * transfer, role, transaction, failed-mail contract, arbitrage and portfolio operations through
 * Site, checking both the returned tables and the files the service writes. Call sends each
 * request with a fresh Site.Login() result and name-value argument pairs, and Table reads the
 * named result as a DataTable. Trades clears every row for a client-code prefix from seven tables
 * and then inserts clients and trades. Each test therefore seeds its own prefix (Q5N, Q5D and so
 * on) without disturbing the others. DeliveryPosition depends on the data BeneficiaryToPool
 * leaves, so it runs that test first.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class NotionalMailPoolTests
    {
        /// <summary>
        /// The download-relative folder that report output files are read from; report names
        /// returned by the service are resolved against it, and ReportMail climbs from it to the
        /// mail folder.
        /// </summary>
        static readonly string Reports = Path.Combine(Site.DownloadFile(""), "../../Reports/WebDownload");
        /// <summary>
        /// D1 and D5 bound the date range of the holding, collateral, arbitrage and portfolio
        /// queries; trades seeded by Trades fall in the same month, on the day given in each row.
        /// </summary>
        static readonly DateTime D1 = new DateTime(2026, 12, 1), D5 = new DateTime(2026, 12, 5);

        static XElement Call(string operation, params object[] args)
        {
            return Site.Call("Services/QweryDataService.svc", operation, Site.Login(), args);
        }

        static DataTable Table(string operation, params object[] args)
        {
            return Call(operation, args).Unzip<DataTable>(operation + "Result");
        }

        /// <summary>
        /// Each row is 'client,scrip,quantity,rate,day' with an optional sixth exchange field;
        /// appending ',NSE' makes r[5] default to NSE, while a row that already names an exchange
        /// keeps it and the extra field is ignored. For example 'Q5N1,Q5NS,-5,12,02' inserts a sale
        /// of 5 at 12 on day 02 on NSE.
        /// </summary>
        static void Trades(string prefix, params string[] rows)
        {
            // Clears the prefix from every table the tests seed, including tables Trades never
            // inserts into, so rows added by earlier runs through raw SQL are removed too.
            foreach (string table in "trades clientmaster dematinout pledgestock dpinstruction ledger clientdpaccount".Split())
                Site.Sql("delete from " + table + " where clientcode like :p || '%'", "p", prefix);
            // The client insert uses 'on conflict do nothing' so several trades for one client
            // share a single clientmaster row.
            foreach (string[] r in rows.Select(r => (r + ",NSE").Split(',')))
                Site.Sql("insert into clientmaster (firmnumber, clientcode, clientname) values ('01', :c, :c) on conflict do nothing; insert into trades (firmnumber, exchangecode, tradedate, clientcode, " +
                    "scripcode, quantity, rate) values ('01', :e, cast(:d as date), :c, :s, cast(:q as numeric), cast(:r as numeric))", "e", r[5], "d", "2026-12-" + r[4], "c", r[0], "s", r[1], "q", r[2], "r", r[3]);
        }

        [Fact]
        public void NotionalProfitLoss()
        {
            // Q5N1 buys 10 at 10 and sells 5 at 12, leaving 5 held; Q5N2's buy at 12 trades the
            // same scrip at the same price.
            Trades("Q5N", "Q5N1,Q5NS,10,10,01", "Q5N2,Q5NS,1,12,02", "Q5N1,Q5NS,-5,12,02");
            // The extra rows test the filters: a cash trade far in the future must not count (it
            // would make the net 8), and two opposite derivatives trades plus one carrying a
            // strike price belong to the derivatives side.
            Site.Sql("insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate, segment) values ('01', 'NSE', '2099-01-01', 'Q5N1', 'Q5NS', 3, 11, 'CM'), " +
                "('01', 'NFO', '2026-12-03', 'Q5N1', 'Q5NS', 1, 500, 'FO'), ('01', 'NFO', '2026-12-03', 'Q5N2', 'Q5NS', -1, 520, 'FO'); " +
                "insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate, segment, strikeprice) values ('01', 'NFO', '2026-12-04', 'Q5N2', 'Q5NS', 1, 8, 'FO', 400)");
            DataTable rows = Table("getNotionalProfitLoss", "tcClientfilter", "Q5N1", "IsSMS", true);
            // The derivatives row expects net 1 at cost 500 and notional 20, the gap between
            // Q5N2's sale at 520 and Q5N1's buy at 500.
            Assert.Equal(new object[] { 1m, 500m, 20m }, new[] { rows.Rows[1]["netqty"], rows.Rows[1]["cost"], rows.Rows[1]["notional"] });
            DataRow row = rows.Rows[0];
            // The cash row expects 10 − 5 = 5 held, cost 5 × 10 = 50 and notional 5 × 12 − 50 =
            // 10; with IsSMS true the SMS text carries the same 10.
            Assert.Equal(new object[] { 5m, 50m, 10m }, new[] { row["netqty"], row["cost"], row["notional"] });
            Assert.Contains("is 10", (string)row["smsmessage"]);
            // Tagging only the opening buy with book N and settlement 801 lets the 'NSE|N|801'
            // cash string in the criteria pick it out for the report and the DOS file.
            Site.Sql("update trades set booktypecode = 'N', settlementno = 801 where clientcode = 'Q5N1' and quantity = 10");
            var only = new NotionalPrfLossFilterCriteria { OOWNCODE = "Q5N1", CashString = "NSE|N|801" };
            // The service returns only a report name; the report text sits in the Reports folder
            // under that name plus 'Output.txt'.
            string name = Call("GetNotionalReportName", "objNotionalProfitLoss", only).Value("GetNotionalReportNameResult");
            Assert.Contains("<notional>20", File.ReadAllText(Path.Combine(Reports, name + "Output.txt")));
            // The last descendant of the DOS-file response holds the written file name, which is
            // resolved through Site.DownloadFile.
            Assert.Contains(",20", File.ReadAllText(Site.DownloadFile(Call("getNotionalProfitLossDosFile", "Clientcodes", "Q5N1", "objNotionalPrfLossFilterCriteria", only).Descendants().Last().Value)));
        }

        [Fact]
        public void DematPlusPledgeHolding()
        {
            // The single buy at 30 supplies the price used to value the holding.
            Trades("Q5D", "Q5D1,Q5DS,1,30,01");
            Site.Sql("insert into dematinout (firmnumber, transdate, clientcode, scripcode, trantype, quantity) " +
                "values ('01', '2026-12-01', 'Q5D1', 'Q5DS', 'I', 10); insert into pledgestock values (default, '01', '', 'Q5D1', 'Q5DS', 5)");
            DataRow row = Table("getDematpluspledgeholding", "tcClientfilter", "Q5D1", "tdEnddate", D5, "tdMarketdate", D5).Rows[0];
            // value 450 = (10 free + 5 pledged) × 30.
            Assert.Equal(new object[] { 10m, 5m, 450m }, new[] { row["freeqty"], row["pledgeqty"], row["value"] });
        }

        [Fact]
        public void CollateralStatement()
        {
            // Here Trades only clears the Q5K rows and creates the client; the statement reports
            // the dpinstruction row of kind P that falls between D1 and D5.
            Trades("Q5K", "Q5K1,Q5KS,1,30,01");
            Site.Sql("insert into dpinstruction (firmnumber, kind, requestdate, clientcode, scripcode, quantity) values ('01', 'P', '2026-12-02', 'Q5K1', 'Q5KS', 7)");
            DataRow row = Table("getCollateralStatement", "tcClientfilter", "Q5K1", "tdStartTransactiondate", D1, "tdEndTransactiondate", D5).Rows[0];
            Assert.Equal(new object[] { "Pledge", 7m }, new[] { row["movement"], row["quantity"] });
        }

        [Fact]
        public void ReportMail()
        {
            // Mail sent by the service lands as files in this folder, reached by climbing out of
            // the Reports folder.
            string mail = Path.Combine(Reports, "../../../.run/mail");
            // Clearing earlier Q5 log rows makes the later status check see only this test's two
            // sends.
            Site.Sql("delete from emaillog where reportcode like 'Q5%'");
            File.WriteAllText(Path.Combine(Reports, "Q5m.txt"), "Q5");
            // Two recipients are separated by a semicolon, and the attachment path names the file
            // just written, relative to the folder above WebDownload.
            var email = new EmailParameter { ToAddress = "q5a@example.test;q5b@example.test", Subject = "Q5", AttachmentPath = "WebDownload/Q5m.txt", ReportCode = "Q5R" };
            var before = Directory.GetFiles(mail).Length;
            Call("SendEmail", "_EmailParam", email);
            Assert.Equal(before + 1, Directory.GetFiles(mail).Length);
            // Max picks the lexically greatest path, which is taken to be the new message; its
            // text must list the second recipient before the attachment file name.
            Assert.Matches("(?s)q5b@example.test.*filename=Q5m.txt", File.ReadAllText(Directory.GetFiles(mail).Max()));

            var other = Site.Login();
            // A login whose firm number is changed to Q5 must be refused with the system ID
            // message.
            other.FirmNumber = "Q5";
            email.ReportCode = "Q5X";
            // fault returns the message of whatever exception the SendEmail call throws for the
            // given user.
            Func<modUser, string> fault = user => Assert.ThrowsAny<Exception>(() => Site.Call("Services/QweryDataService.svc", "SendEmail", user, "_EmailParam", email)).Message;
            Assert.Equal("Please Set System ID From CSD.", fault(other));
            // Ordered by report code, the successful Q5R send is logged as Y and the refused Q5X
            // send is still logged, as N.
            Assert.Equal("Y N", Site.Sql("select string_agg(sendstatus, ' ' order by reportcode) from emaillog where reportcode like 'Q5%'").Rows[0][0]);
            // An attachment path that steps out of the download folder is refused even for a
            // normal login.
            email.AttachmentPath = "../Web.config";
            Assert.Equal("Invalid attachment path.", fault(Site.Login()));
        }

        [Fact]
        public void BeneficiaryToPool()
        {
            Trades("Q5P", "Q5P1,Q5PS,1,30,01");
            // Links Q5P1 to a default beneficiary account, a CDSL DP Q5DP and a DIS slip book
            // 5501; the old DP and book rows are deleted first so reruns start from the same rows.
            Site.Sql("delete from dpmaster where dpcode = 'Q5DP'; delete from slipbookmaster where bookno = '5501';" +
                "insert into clientdpaccount values ('01', 'Q5P1', '1200', '1200000000000051', true); insert into dpmaster values ('01', 'D', 'Q5DP', 'Q5', 'CDSL', '12099999');" +
                "insert into slipbookmaster values ('01', 'CDSL', 'DIS', '5501', 1, 20)");
            // The uploaded pool file has one 'client|scrip|quantity' line.
            var export = Call("GetBenToPoolExport", "ListFileName", Site.Upload("Q5pool.txt", "Q5P1|Q5PS|10"), "tcDpcode", "Q5DP", "tdExecutiondate", D1);
            // Each export line joins the DP's id, the client, both clientdpaccount codes, the
            // scrip, an empty field, quantity 10, the execution date as day/month/year and a
            // trailing 1.
            Assert.Contains("12099999,Q5P1,1200,1200000000000051,Q5PS,,10,01/12/2026,1", File.ReadAllText(Site.DownloadFile(export.Value("GetBenToPoolExportResult"))));
            Call("UpdateSlipBookNumberUsed", "Used", 7, "CBooktypeCode", "DIS", "BookNumber", 5501);
            // Marking 7 slips as used stores 7 as usedupto for the book.
            Assert.Equal(7, Site.Sql("select usedupto from slipbookmaster where bookno = '5501'").Rows[0][0]);
        }

        [Fact]
        public void DeliveryPosition()
        {
            // Reuses BeneficiaryToPool to seed the Q5P client, its beneficiary account and DP
            // Q5DP.
            BeneficiaryToPool();
            // The delivery position is passed as an XML file in the download folder, with one p
            // element per client and scrip.
            File.WriteAllText(Site.DownloadFile("Q5delpos.xml"), "<d><p><clientcode>Q5P1</clientcode><scripcode>Q5PS</scripcode><quantity>4</quantity></p></d>");
            string file = Call("ExportDeliveryPosition", "tcXmlfile", "Q5delpos.xml", "tcDpCode", "Q5DP", "tnNsdledpm", 1, "tdTransDate", D1).Value("ExportDeliveryPositionResult");
            // The export resolves the client to its beneficiary account and carries quantity 4.
            Assert.Contains("1200000000000051,Q5PS,,4", File.ReadAllText(Site.DownloadFile(file)));
        }

        [Fact]
        public void Roles()
        {
            Site.Sql("delete from firmrights where menuname = 'Q5Roles'; insert into firmrights values ('01', 'fenra', 'Q5Roles', true, true, false, false)");
            // RoleButton is expected to be Add even though DeleteRole also names Q5Roles, so the
            // single rights row must allow the add check and not the delete check for that menu.
            Assert.Equal("Add", Call("RoleCheckforDelPos", "AddRole", "Q5Roles", "EditRole", "Q5None", "DeleteRole", "Q5Roles").Value("RoleButton"));
        }

        [Fact]
        public void Transactions()
        {
            Trades("Q5T", "Q5T1,Q5TS,10,10,01", "Q5T1,Q5TS,-4,11,02");
            // Amounts are quantity × rate with the sign of the quantity, in insertion order: 10 ×
            // 10 = 100 and −4 × 11 = −44.
            Assert.Equal(new object[] { 100m, -44m }, Table("getTransactions", "tcClientfilter", "Q5T1").Rows.Cast<DataRow>().Select(r => r["amount"]));
            // Only the buy is moved to settlement 801, so the DOS file for 'NSE|N|801' must leave
            // out the −44 sale.
            Site.Sql("update trades set booktypecode = 'N', settlementno = 801 where clientcode = 'Q5T1' and quantity = 10");
            var file = Call("getTransactionDosFile", "ClientCode", "Q5T1", "objNotionalPrfLossFilterCriteria", new NotionalPrfLossFilterCriteria { CashString = "NSE|N|801" }).Descendants().Last().Value;
            Assert.DoesNotContain("-44", File.ReadAllText(Site.DownloadFile(file)));
        }

        [Fact]
        public void ContractClientsOfFailedMail()
        {
            Trades("Q5B", "Q5B1,Q5BS,1,10,01", "Q5B2,Q5BS,1,10,01");
            // Both clients get an email equal to their code, and only Q5B2 has a failed mail log
            // entry, with status N.
            Site.Sql("delete from emaillog where toaddress = 'Q5B2'; update clientmaster set email = clientcode where clientcode like 'Q5B%'; insert into emaillog (firmnumber, toaddress, sendstatus, sentat) values ('01', 'Q5B2', 'N', '2026-12-01')");
            // With only failures requested, Q5B2 must be the single client returned.
            Assert.Equal("Q5B2", Table("getContConfPDFClientList", "tcClientfilter", "Q5B1,Q5B2", "tnPrintbouncedContract", 1, "tnOnlyFailure", 1, "tdTransDate", D1).Rows.Cast<DataRow>().Single()["clientcode"]);
        }

        [Fact]
        public void ArbitrageSummary()
        {
            // The second row names BSE, so the appended NSE becomes an ignored seventh field and
            // the sale sits on a different exchange from the buy.
            Trades("Q5A", "Q5A1,Q5AS,10,100,03", "Q5A1,Q5AS,-5,102,03,BSE");
            Site.Sql("insert into trades (firmnumber, exchangecode, segment, tradedate, clientcode, scripcode, quantity, rate, strikeprice) values ('01', 'NSE', 'FO', '2026-12-04', 'Q5A1', 'Q5AS', 1, 7, 500), " +
                "('01', 'NSE', 'FO', '2026-12-05', 'Q5A2', 'Q5AS', 1, 15, 600)");
            // The summary spans all clients, so the Q5A1 row is picked with DataTable.Select.
            DataRow row = Table("getArbitrageSummary", "tdStartdate", D1, "tdEnddate", D5, "tdMarketdate", D5).Select("code = 'Q5A1'")[0];
            // sellvalue 510 = 5 sold × 102.
            Assert.Equal(new object[] { 510m, 20m }, new[] { row["sellvalue"], row["profit"] });
        }

        [Fact]
        public void CashDerFinPortfolio()
        {
            Trades("Q5C", "Q5C1,Q5CS,10,25,01");
            // The 500 ledger entry supplies the finance figure; the assertion expects the
            // derivatives-segment rows to add nothing to Q5C1's derivatives column.
            Site.Sql("insert into ledger (firmnumber, voucherdate, clientcode, amount) values ('01', '2026-12-01', 'Q5C1', 500); insert into trades (firmnumber, exchangecode, segment, tradedate, " +
                "clientcode, scripcode, quantity, rate, strikeprice) values ('01', 'NSE', 'FO', '2026-12-02', 'Q5C1', 'Q5CS', 1, 7, 500), ('01', 'NSE', 'FO', '2026-12-03', 'Q5C2', 'Q5CS', 1, 15, 600)");
            DataRow row = Table("GetCashDerFinPortfolio", "tdStartdate", D1, "tdEnddate", D5, "tdPoadate", D5, "tdFinancialstartdate", D1, "tcClientfilter", "Q5C1").Rows[0];
            // cashvalue 250 = 10 × 25.
            Assert.Equal(new object[] { 250m, 0m, 500m }, new[] { row["cashvalue"], row["derivatives"], row["finance"] });
        }
    }
}
