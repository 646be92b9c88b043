/*
 * Keeps each client's turnover brokerage start date for the firm. CheckClientMaster confirms a
 * code exists. InsertData hands its insert, update and delete statements with the user's action to
 * SaveByAction, and DeleteData reuses it with action "D". The list, journal-account and role
 * methods read data back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllTurnOverBrokStartDt : bllBase
    {
        /// <summary>
        /// Screen name whose allowed buttons RoleCheck reads.
        /// </summary>
        const string Screen = "Turnover Brokerage Start Date";

        public bllTurnOverBrokStartDt(modUser user) : base(user)
        {
        }

        /// <summary>"" when clientmaster holds the code, else why not.</summary>
        public string CheckClientMaster(string tcClientcode)
        {
            object held = ExecuteScalar("select count(*) from clientmaster where firmnumber = :firm and clientcode = :code", Param(":firm", User.FirmNumber), Param(":code", tcClientcode ?? ""));
            // Any count above zero means held; otherwise the message quotes the code as given.
            return Convert.ToInt32(held) > 0 ? "" : "Client code " + tcClientcode + " not found in client master";
        }

        public string DeleteData(string tcClientcode)
        {
            // Today only fills :start, which the delete statement does not use.
            return InsertData(tcClientcode, DateTime.Today, "D");
        }

        /// <summary>The ledger accounts the option's (module's) charges post their journals to.</summary>
        public clsZipFile GetJournalDetail(string tcOptionType)
        {
            return ToZipFile(GetDataTable("select p.chargecode, p.accountcode, a.accountname from postingaccount p left join setupaccounts a using (firmnumber, accountcode) " +
                "where p.firmnumber = :firm and p.module = :opt order by 1", Param(":firm", User.FirmNumber), Param(":opt", tcOptionType ?? "")));
        }

        /// <summary>The clients with a start date: those whose codes tcMainList holds (comma-separated), or all when it holds none.</summary>
        public clsZipFile GetTurnBrokClilist(string tcMainList)
        {
            // Commas and spaces both separate codes and empty entries are dropped, so " A1, B2,"
            // gives {A1, B2}; an empty array has cardinality 0 and lists every client.
            string[] codes = (tcMainList ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return ToZipFile(GetDataTable("select t.clientcode, c.clientname, t.startdate from turnbrokstartdate t left join clientmaster c using (firmnumber, clientcode) " +
                "where t.firmnumber = :firm and (cardinality(:codes) = 0 or t.clientcode = any(:codes)) order by 1", Param(":firm", User.FirmNumber), Param(":codes", codes)));
        }

        public string InsertData(string tcClientcode, DateTime dtStartDate, string UserAction)
        {
            // The insert does nothing on a key conflict, so adding a client already held keeps its
            // old date; the start date is bound without its time.
            return SaveByAction("Turnover brokerage start date of " + tcClientcode, UserAction,
                "insert into turnbrokstartdate values (:firm, :code, :start) on conflict do nothing",
                "update turnbrokstartdate set startdate = :start where firmnumber = :firm and clientcode = :code",
                "delete from turnbrokstartdate where firmnumber = :firm and clientcode = :code",
                Param(":firm", User.FirmNumber), Param(":code", tcClientcode ?? ""), Param(":start", dtStartDate.Date));
        }

        /// <summary>The user's View, Add, Edit and Delete rights on the screen as True/False; RoleButton the buttons allowed.</summary>
        public string[] RoleCheck(out string[] RoleButton)
        {
            string[] buttons = RoleButton = RoleButtons(Screen);
            // Each entry is "True" or "False", in View, Add, Edit, Delete order, by exact
            // case-sensitive match against the allowed buttons.
            return new[] { "View", "Add", "Edit", "Delete" }.Select(b => buttons.Contains(b).ToString()).ToArray();
        }
    }
}
