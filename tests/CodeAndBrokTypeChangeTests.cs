/*
 * Integration tests for client code changes, turnover brokerage start dates, brokerage type
 * changes, and the client and branch checks behind them. The code change test seeds an old client
 * with a trade, a direct client, a start date and a pending request. It reads the request back,
 * applies the change from an uploaded file, and then checks with SQL that all those rows now point
 * to the new code. The other tests add, list and delete through the service and assert on its
 * reply messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Xunit;

namespace Tests
{
    public class CodeAndBrokTypeChangeTests
    {
        const string Svc = "Services/MasterService.svc";

        static System.Xml.Linq.XElement Call(string op, params object[] args)
        {
            return Site.Call(Svc, op, Site.Login(), args);
        }

        static string Value(string op, params object[] args)
        {
            return Call(op, args).Value(op + "Result");
        }

        static DataTable Rows(string op, params object[] args)
        {
            return Call(op, args).Unzip<DataTable>(op + "Result");
        }

        [Fact]
        public void ClientCodeChange()
        {
            Site.Sql("delete from clientmaster where clientcode in ('K7O', 'K7N'); delete from turnbrokstartdate where clientcode in ('K7O', 'K7N'); " +
                "delete from branchcoderequest where oldclientcode = 'K7O'; insert into clientmaster (firmnumber, clientcode, clientname, branchcode) values ('01', 'K7O', 'Seven Old', 'K7B'); " +
                "delete from trades where clientcode in ('K7O', 'K7N'); insert into trades (firmnumber, exchangecode, tradedate, clientcode, scripcode, quantity, rate) values ('01', 'NSE', '2026-11-20', 'K7O', 'K7S', 5, 10); " +
                "delete from directclientmaster where clientcode = 'K7D'; insert into directclientmaster (firmnumber, clientcode, clientname, mainclientcode) values ('01', 'K7D', 'D', 'K7O'); " +
                "insert into turnbrokstartdate values ('01', 'K7O', '2026-04-01'); insert into branchcoderequest values ('01', 'K7CC', 'K7O', 'K7N', 'K7B', '2026-11-20')");
            // The seeded request must be found by option K7CC within the given start/end range,
            // carrying the old client's name and the new code.
            DataTable request = Rows("GetDetailsfromtbl", "ldStartDate", new DateTime(2026, 11, 1), "ldEndDate", new DateTime(2026, 11, 30), "OptionName", "K7CC");
            Assert.Equal("Seven Old K7N", request.Rows[0]["clientname"] + " " + request.Rows[0]["newclientcode"]);
            var change = new List<ModClientCodeChange> { new ModClientCodeChange { OldClientCode = "K7O", NewClientCode = "K7N" } };
            // Given the old and new codes as a list, the import lookup fills in the branch from
            // K7O's master row.
            Assert.Equal("K7B", Rows("GetDetailsfromImp", "OptionName", "K7CC", "lstClientcode", change).Rows[0]["branchcode"]);
            File.WriteAllLines(Site.DownloadFile("k7codes.txt"), new[] { "K7O|K7N" });
            // Each file line reads old code|new code, and the result text of the reply row starts
            // with the change message.
            Assert.StartsWith("Client K7O changed to K7N", (string)Rows("InsertCodeChange", "FileName", "k7codes.txt", "optionName", "K7CC").Rows[0]["result"]);
            // Joins five checks into one string: the name and branch moved to K7N, one start-date
            // row and one trade now under K7N, and the direct client's main code updated. The
            // expected result is "Seven Old K7B 1 1 K7N".
            Assert.Equal("Seven Old K7B 1 1 K7N", Site.Sql("select clientname || ' ' || branchcode || ' ' || (select count(*) from turnbrokstartdate where clientcode = 'K7N') || ' ' || " +
                "(select count(*) from trades where clientcode = 'K7N') || ' ' || (select mainclientcode from directclientmaster where clientcode = 'K7D') from clientmaster where clientcode = 'K7N'").Rows[0][0]);
        }

        [Fact]
        public void TurnoverBrokerageStartDate()
        {
            Site.Sql("delete from turnbrokstartdate where clientcode = 'K7T'; insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'K7T', 'Seven Turn') on conflict do nothing");
            // An empty reply means the client exists in the master.
            Assert.Equal("", Value("CheckClientMaster", "tcClientcode", "K7T"));
            Assert.EndsWith(" added", Value("InsertData", "tcClientcode", "K7T", "dtStartDate", new DateTime(2026, 5, 1), "UserAction", "A"));
            DataTable listed = Rows("GetTurnBrokClilist", "tcMainList", "K7T");
            Assert.Equal(new DateTime(2026, 5, 1), listed.Rows[0]["startdate"]);
            Assert.Equal("Seven Turn", listed.Rows[0]["clientname"]);
            Assert.EndsWith(" deleted", Value("DeleteData", "tcClientcode", "K7T"));
            // After the delete no table comes back, so Rows returns null.
            Assert.Null(Rows("GetTurnBrokClilist", "tcMainList", "K7T"));
        }

        [Fact]
        public void BrokerageTypeChange()
        {
            Site.Sql("delete from clientbroktype where clientcode = 'K7K'; insert into clientmaster (firmnumber, clientcode, clientname) values ('01', 'K7K', 'Seven Brok') on conflict do nothing");
            // The second line names K7X, which has no master row.
            File.WriteAllLines(Site.DownloadFile("k7brok.txt"), new[] { "K7K|NSE|T|K7BR", "K7X|NSE|T|K7BR" });
            DataTable names = Rows("GetClientNamelist", "tcFilename", "k7brok.txt");
            Assert.Equal("Seven Brok", names.Rows[0]["clientname"]);
            // The reply has one result row per file line, in file order.
            DataTable result = Rows("InsertBrokTypeData", "tcfilename", "k7brok.txt", "flag", "A", "OptionName", "K7BT");
            Assert.EndsWith(" changed", (string)result.Rows[0]["result"]);
            // The unknown client is reported in its result row instead of being saved.
            Assert.Equal("Client code K7X does not exist", result.Rows[1]["result"]);
            DataTable saved = Rows("GetBrokTypeData", "OptName", "K7BT");
            Assert.Equal("K7K NSE T K7BR", string.Join(" ", saved.Rows[0]["clientcode"], saved.Rows[0]["exchangecode"], saved.Rows[0]["broktype"], saved.Rows[0]["brokcode"]));
        }

        [Fact]
        public void UnknownClientAndInactiveBranch()
        {
            Site.Sql("delete from clientmaster where clientcode = 'K7Z'; insert into branchmaster values ('01', 'K7C', 'Closed'), ('01', 'K7A', 'Open') on conflict do nothing; " +
                "insert into branchclosure values ('01', 'K7C', '2026-01-31') on conflict do nothing");
            // ClientCodeExist and CheckClientMaster word the same missing client differently.
            Assert.Equal("Client code K7Z does not exist", Value("ClientCodeExist", "tcClientCode", "K7Z"));
            Assert.Equal("Client code K7Z not found in client master", Value("CheckClientMaster", "tcClientcode", "K7Z"));
            // The closure date from branchclosure is printed day/month/year.
            Assert.Equal("Branch K7C is inactive since 31/01/2026", Value("CheckActiveBranch", "lcBranchCode", "K7C"));
            var open = Rows("FillBranchLookup").Rows.Cast<DataRow>().Select(r => (string)r["branchcode"]).ToList();
            // The branch lookup must list the open branch and leave out the closed one.
            Assert.True(open.Contains("K7A") && !open.Contains("K7C"));
        }
    }
}
