using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllTerminal : bllBase
    {
        const string Screen = "Terminal Master";

        public bllTerminal(modUser user) : base(user)
        {
        }

        string Firm => User?.FirmNumber ?? "";

        /// <summary>The firm's terminals: the one code (empty: all), of the exchange (empty: all), whose code or name holds match.</summary>
        DataTable Terminals(string code = "", string match = "", string exchange = "")
        {
            return GetDataTable(@"select terminalcode, terminalname, exchangecode, branchcode, clientcode, splitterminal, splitpercent, loginmessage
  from terminalmaster
 where firmnumber = :firm and (:code = '' or terminalcode = :code) and (:exch = '' or exchangecode = :exch)
   and terminalcode || ' ' || coalesce(terminalname, '') ilike '%' || :match || '%'
 order by terminalcode", Param(":firm", Firm), Param(":code", code ?? ""), Param(":exch", exchange ?? ""), Param(":match", match ?? ""));
        }

        /// <summary>The firm's clients of the branch (empty: all) whose code and name, joined by a space, are like pattern.</summary>
        clsZipFile Clients(string firm, string pattern, string branch = "")
        {
            return ToZipFile(GetDataTable(@"select clientcode, clientname, branchcode from clientmaster
 where firmnumber = :firm and (:branch = '' or branchcode = :branch) and clientcode || ' ' || clientname ilike :pattern order by clientcode",
                Param(":firm", firm ?? ""), Param(":branch", branch ?? ""), Param(":pattern", pattern)));
        }

        /// <summary>Saves a terminal; a change keeps the split and message it has when none is given.</summary>
        string SaveTerminal(TerminalEntity o, string userAction, generalsplitmodify split = null, LoginMessageMaster message = null)
        {
            return SaveByAction("Terminal " + o.TerminalCode, userAction,
                "insert into terminalmaster values (:firm, :code, :name, :exch, :branch, :client, :split, :pct, :msg) on conflict do nothing",
                @"update terminalmaster set terminalname = :name, exchangecode = :exch, branchcode = :branch, clientcode = :client, splitterminal = coalesce(:split, splitterminal),
       splitpercent = coalesce(:pct, splitpercent), loginmessage = coalesce(:msg, loginmessage) where firmnumber = :firm and terminalcode = :code",
                "delete from terminalmaster where firmnumber = :firm and terminalcode = :code",
                Param(":firm", Firm), Param(":code", o.TerminalCode), Param(":name", o.TerminalName), Param(":exch", o.ExchangeCode), Param(":branch", o.BranchCode),
                Param(":client", o.ClientCode), Param(":split", split?.SplitTerminal), Param(":pct", split?.SplitPercent), Param(":msg", message?.LoginMessage));
        }

        public string DeleteTerminal(TerminalEntity o)
        {
            return SaveTerminal(o, "D");
        }

        public string InsertTerminal(TerminalEntity o)
        {
            return SaveTerminal(o, "A");
        }

        public string UpdateTerminal(TerminalEntity o)
        {
            return SaveTerminal(o, "E");
        }

        /// <summary>The clients of the terminal's branch.</summary>
        public clsZipFile getClientNames(TerminalEntity o)
        {
            return Clients(Firm, "%", o.BranchCode);
        }

        /// <summary>The clients that terminals are mapped to, with their terminal.</summary>
        public clsZipFile getClientsForDeletion()
        {
            return ToZipFile(GetDataTable(@"select t.terminalcode, t.clientcode, c.clientname from terminalmaster t
  join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode where t.firmnumber = :firm order by t.terminalcode", Param(":firm", Firm)));
        }

        /// <summary>The clients of the firm whose code starts with ClientCode.</summary>
        public clsZipFile getMatchingClientNames(string ClientCode, string FirmNumber, string lcOptionName)
        {
            return Clients(FirmNumber, ClientCode + "%");
        }

        /// <summary>The listed clients' holdings as of the date: their net quantity of each scrip traded up to it.</summary>
        public clsZipFile getPoatoNonPoa(List<CLDetMasterSC> listpoatononpoa, DateTime tdtransactiondate)
        {
            string clients = string.Join(",", (listpoatononpoa ?? new List<CLDetMasterSC>()).Select(c => c.ClientCode));
            if (clients == "")
                return null;
            return ToZipFile(GetDataTable(HoldingsSql + "SELECT clientcode, scripcode, netqty AS quantity FROM pos ORDER BY clientcode, scripcode",
                Param(":asof", tdtransactiondate.Date), Param(":firms", Firm ?? ""), Param(":exchanges", ""), Param(":clients", clients)));
        }

        /// <summary>The firm's clients whose code or name holds the criteria.</summary>
        public clsZipFile getSearchWindow(string strFilterCriteria)
        {
            return Clients(Firm, "%" + strFilterCriteria + "%");
        }

        /// <summary>The terminal of the code (empty: all), with its split and login message; only the one at lnRecNo when that is above 0.</summary>
        public clsZipFile getTerm(string tcterminalcode, double lnRecNo, string tcCalledfor, out string[] RoleButton, string tcoptname)
        {
            RoleButton = RoleButtons(tcoptname, Screen);
            return PagedLoad(Terminals(tcterminalcode), (int)lnRecNo, lnRecNo <= 0, out _);
        }

        /// <summary>The terminals whose code or name holds the condition.</summary>
        public clsZipFile getTerminalAccCriteria(string strCondition)
        {
            return ToZipFile(Terminals(match: strCondition));
        }

        public clsZipFile getTerminalDetails()
        {
            return ToZipFile(Terminals());
        }

        public clsZipFile getTerminalDetails(int? vRecordnumber, bool AllRecords, out int TotalCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons(Screen);
            return PagedLoad(Terminals(), vRecordnumber, AllRecords, out TotalCount);
        }

        /// <summary>Prints the terminals of the exchange (empty: all).</summary>
        public clsZipFile getTerminalDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName, string strExchange)
        {
            return PrintFile(Terminals(exchange: strExchange), ctxtFilename, (p_OutputType ?? "").Trim().ToUpper() == "XML" ? 2 : 1, "terminals", null, out _, companyName, tnCopies);
        }

        /// <summary>The category's rows, one for each selected lookup value (no category code: every category's).</summary>
        public clsZipFile getrmscatlookup(rmscatlookup rmscat, out string[] RoleButton)
        {
            RoleButton = RoleButtons(Screen);
            return ToZipFile(GetDataTable(@"select categorycode, categoryname, lookupcode from rmscatlookup
 where firmnumber = :firm and (:cat = '' or categorycode = :cat) order by categorycode, lookupcode", Param(":firm", Firm), Param(":cat", rmscat?.CategoryCode ?? "")));
        }

        public clsZipFile getrmschildcat()
        {
            return ToZipFile(GetDataTable("select categorycode, childcode, childname from rmschildcat where firmnumber = :firm order by categorycode, childcode", Param(":firm", Firm)));
        }

        public string insertfiledirect(filedirectory filedirec, string UserAction)
        {
            return SaveByAction("File directory " + filedirec.FileType, UserAction,
                "insert into filedirectory values (:firm, :type, :path) on conflict do nothing",
                "update filedirectory set directorypath = :path where firmnumber = :firm and filetype = :type",
                "delete from filedirectory where firmnumber = :firm and filetype = :type",
                Param(":firm", Firm), Param(":type", filedirec.FileType), Param(":path", filedirec.DirectoryPath));
        }

        /// <summary>The file directory entries; only the one at lnRecNo when that is above 0.</summary>
        public clsZipFile insertfilefetch(double lnRecNo, string tcCalledfor, out string[] RoleButton, string CurrCRUDState)
        {
            RoleButton = RoleButtons(Screen);
            return PagedLoad(GetDataTable("select filetype, directorypath from filedirectory where firmnumber = :firm order by filetype", Param(":firm", Firm)),
                (int)lnRecNo, lnRecNo <= 0, out _);
        }

        /// <summary>Saves the terminal with its split and login message.</summary>
        public string setTerm(TerminalEntity o, string tcUseraction, string tcoptname, generalsplitmodify splitmodify, LoginMessageMaster _LoginMessageMaster)
        {
            return SaveTerminal(o, tcUseraction, splitmodify, _LoginMessageMaster);
        }

        /// <summary>Replaces the category's rows with one for each selected lookup value (one with none when none is), or deletes them.</summary>
        public string setrmscatlookup(rmscatlookup rmscat, string tcUseraction, List<rmscatlookup> listselected)
        {
            char action = UserActionOf(tcUseraction);
            string codes = string.Join(",", (listselected ?? new List<rmscatlookup>()).Select(r => r.LookupCode));
            ExecuteNonQuery(@"delete from rmscatlookup where firmnumber = :firm and categorycode = :cat;
insert into rmscatlookup select :firm, :cat, :name, regexp_split_to_table(:codes, ',') where :keep = 1",
                Param(":firm", Firm), Param(":cat", rmscat.CategoryCode), Param(":name", rmscat.CategoryName), Param(":codes", codes), Param(":keep", action == 'D' ? 0 : 1));
            return "Category " + rmscat.CategoryCode + (action == 'D' ? " deleted" : " saved with " + (listselected?.Count ?? 0) + " selected row(s)");
        }

        public string setrmschildcat(rmschildcat rmschild, string tcUseraction)
        {
            return SaveByAction("Child category " + rmschild.ChildCode, tcUseraction,
                "insert into rmschildcat values (:firm, :child, :cat, :name) on conflict do nothing",
                "update rmschildcat set categorycode = :cat, childname = :name where firmnumber = :firm and childcode = :child",
                "delete from rmschildcat where firmnumber = :firm and childcode = :child",
                Param(":firm", Firm), Param(":child", rmschild.ChildCode), Param(":cat", rmschild.CategoryCode), Param(":name", rmschild.ChildName));
        }
    }
}
