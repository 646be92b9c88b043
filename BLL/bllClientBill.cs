/*
 * Builds client bills from the trades table. Bills totals buy value, sell value, brokerage,
 * charges and net per client and settlement, or per scrip when lines are asked. Optional filters
 * cover exchange, book type, settlement or date, client, name, product and branch. getClientList
 * reduces those rows to distinct clients. getClientBill returns them with the SEBI registration
 * numbers of the exchanges present and an XML report file. getClientBillDosFile sends them to
 * PrintFile, and bllClientBillZoom calls Bills for scrip-level lines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllClientBill : bllBase
    {
        public bllClientBill(modUser user) : base(user)
        {
        }

        /// <summary>With tlPrintatho false a branch user's own branch only.</summary>
        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string tcBillFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter, bool tlPrintatho)
        {
            // Here every settlement and date is allowed: to 0 disables the settlement range and
            // byDate 0 ignores the dates. The distinct ToTable keeps one row per client, name and
            // branch out of the per-settlement bill rows. HO users and tlPrintatho bind an empty
            // branch, which matches every branch.
            DataTable rows = Bills(false, "", "", 0, 0, 0, DateTime.MinValue, DateTime.MaxValue, bllTransactionDeletion.Keys(tcBillFilter), "", tcClientfilter, tcStartclientcode, tcEndclientcode,
                tcStartclientname, tcEndclientname, 0, _Angleselection, false, tlPrintatho || User.BranchID == "HO" ? "" : User.BranchID ?? "").DefaultView.ToTable(true, "clientcode", "clientname", "branchcode");
            // Only an exact column name is accepted as the sort. Anything else, including null or
            // "clientname DESC", keeps the query order.
            if (rows.Columns.Contains(_Ordercriteria ?? ""))
                rows.DefaultView.Sort = _Ordercriteria;
            return ToZipFile(rows.DefaultView.ToTable());
        }

        /// <summary>Per client and settlement (with lines, per scrip) bought, sold, brokerage, charges and net (positive: the client owes); byDate 1 takes trade dates, else settlements from..to (to 0: all).</summary>
        internal DataTable Bills(bool allFirms, string exchange, string bookType, int from, int to, int byDate, DateTime fromDate, DateTime toDate, string settlements,
            string client, string clients, string codeFrom, string codeTo, string nameFrom, string nameTo, int product, int angle, bool lines, string branch = "", string firm = null, bool fullName = true)
        {
            // The same key list drives the select, group by and order by, so a column added here
            // adds a grouping level. With lines false a bill is per client and settlement. With
            // lines true it splits per scrip, and fullName adds scripname.
            string keys = "clientcode, clientname, c.branchcode, t.exchangecode, booktypecode, settlementno" + (lines ? ", scripcode" + (fullName ? ", scripname" : "") : "");
            // Quantity is signed: positive for buys, negative for sells. A buy of 10 at 100 with
            // brokerage 5 and charges 1 gives buyvalue 1000 and net 1006. The matching sale gives
            // sellvalue 1000 and net -994. Empty filter values match everything. The settlement
            // range applies only when byDate is not 1 and to is non-zero; the trade-date range
            // applies only when byDate is 1. The inner join drops trades of clients missing from
            // clientmaster. Angle 1 sorts by clientname, column 2, ahead of the keys.
            return GetDataTable("select " + keys + @", sum(greatest(q, 0) * rate) as buyvalue, sum(greatest(-q, 0) * rate) as sellvalue, sum(brokerage) as brokerage, sum(chg) as charges,
 sum(q * rate + brokerage + chg) as net from (select *, quantity as q, servicetax + trxcharges + sebifees + stampduty as chg from trades) t
 join clientmaster c using (firmnumber, clientcode) left join scripmaster s using (scripcode)
 where (:allfirms or firmnumber = :firm) and :ex in ('', t.exchangecode) and :bt in ('', booktypecode) and " + bllTransactionDeletion.SettlementIn + @"
 and (:bydate = 1 or :s2 = 0 or settlementno between :s1 and :s2) and (:bydate <> 1 or tradedate between :sd and :ed) and :c in ('', clientcode)
 and (:cs = '' or clientcode = any(string_to_array(:cs, ','))) and clientcode >= :cfrom and (:cto = '' or clientcode <= :cto) and upper(clientname) >= upper(:nfrom)
 and (:nto = '' or upper(clientname) <= upper(:nto)) and :prod in ('0', productcode) and :br in ('', c.branchcode) group by " + keys + " order by " + (angle == 1 ? "2, " : "") + keys,
                Param(":allfirms", allFirms), Param(":firm", firm ?? User.FirmNumber), Param(":ex", exchange ?? ""), Param(":bt", bookType ?? ""), Param(":setl", settlements ?? ""),
                Param(":bydate", byDate), Param(":s1", from), Param(":s2", to), Param(":sd", fromDate.Date), Param(":ed", toDate.Date), Param(":c", client ?? ""), Param(":cs", bllTransactionDeletion.Keys(clients)),
                Param(":cfrom", codeFrom ?? ""), Param(":cto", codeTo ?? ""), Param(":nfrom", nameFrom ?? ""), Param(":nto", nameTo ?? ""), Param(":prod", product.ToString()), Param(":br", branch ?? ""));
        }

        public clsZipFile getClientBill(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcClientcode, string tcClientFilter, string tcStartclientname, string tcEndclientname,
            bool tlStockexchange, string tcDbillCashsettlementfilter, string tcDbillFosettlementfilter, string tcCbillCashsettlementfilter, string tcCbillFosettlementfilter,
            int tnEntireDates, DateTime tdStartDate, DateTime tdEndDate, out List<GetSebiRegJurisdiction> listSebiRegno, int tnIgnoreConfirm, out string XmlFilename,
            int tnProductcode, bool CclpostingCheck)
        {
            // 1 - tnEntireDates maps "entire dates" 1 to byDate 0 (settlement range) and 0 to
            // byDate 1 (trade dates from tdStartDate to tdEndDate). The four settlement filters
            // are combined into one key list.
            DataTable rows = Bills(tnIgnorefirmnumber == 1, tnEntireexchange == 1 ? "" : tcExchangecode, tnEntirebooktype == 1 ? "" : tcBooktypecode, tnStartsettlement, tnEndSettlement,
                1 - tnEntireDates, tdStartDate, tdEndDate, bllTransactionDeletion.Keys(tcDbillCashsettlementfilter, tcDbillFosettlementfilter, tcCbillCashsettlementfilter, tcCbillFosettlementfilter),
                tcClientcode, tcClientFilter, "", "", tcStartclientname, tcEndclientname, tnProductcode, tnAngleselection, false);
            // Fetches one registration row per distinct exchange among the bill rows. With no bill
            // rows the joined list is empty, and so is the result.
            listSebiRegno = GetList<GetSebiRegJurisdiction>("select cexchangecode as exchangecode, csebiregistrationnumber as sebiregno from exchangesetup where firmnumber = :firm and cexchangecode = any(string_to_array(:ex, ','))",
                Param(":firm", User.FirmNumber), Param(":ex", string.Join(",", rows.Rows.Cast<DataRow>().Select(r => r["exchangecode"]).Distinct())));
            // A copy is written so that the table returned below is a separate instance. The Guid
            // makes each file name unique, and a null result from WriteReportFile leaves
            // XmlFilename empty.
            XmlFilename = WriteReportFile(rows.Copy(), "ClientBill" + Guid.NewGuid().ToString("N") + ".xml", "", "")?.ZipName ?? "";
            return ToZipFile(rows);
        }

        /// <summary>Of the clients of the two lists when given, all with tnEntireAccounts 1; with tlPrintatho false a branch user's own branch only.</summary>
        public clsZipFile getClientBillDosFile(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartsettlement, int tnEndSettlement,
            int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcClientcode, string tcClientFilter, string tcStartclientname, string tcEndclientname,
            bool tlStockexchange, string tcBillFilter, string tcDbillCashsettlementfilter, string tcDbillFosettlementfilter, string tcCbillCashsettlementfilter,
            string tcCbillFosettlementfilter, string ctxtFilename, int tnCopies, string gcCompanyName, string lcReportSelect, bool gcSetupDate, bool gcSetupTime,
            string lcReportNo, string lcReportType, List<NotionalProfitLossDerEntity> _listGetClientBillDerEntity, NotionalPrfLossFilterCriteria objClientBillFilterCriteria,
            List<GetClientBill> _listGetClientBill, int tnEntireDates, DateTime tdStartDate, DateTime tdEndDate, int tnEntireAccounts, int tnIgnoreConfirm, string OptionType, int tnZero, int tnProductcode, bool tlPrintatho)
        {
            // Client codes from both lists are joined into one comma list. Null lists count as
            // empty, and duplicates do no harm because matching uses = any.
            string picked = string.Join(",", (_listGetClientBill ?? new List<GetClientBill>()).Select(b => b.ClientCode).Concat((_listGetClientBillDerEntity ?? new List<NotionalProfitLossDerEntity>()).Select(b => b.ClientCode)));
            bool all = tnEntireAccounts == 1;
            // With all accounts, both the single client and the client list are blank, so no
            // client filter applies. Otherwise the picked codes take precedence over
            // tcClientFilter. tcBillFilter joins the four settlement filters in the key list.
            DataTable rows = Bills(tnIgnorefirmnumber == 1, tnEntireexchange == 1 ? "" : tcExchangecode, tnEntirebooktype == 1 ? "" : tcBooktypecode, tnStartsettlement, tnEndSettlement,
                1 - tnEntireDates, tdStartDate, tdEndDate, bllTransactionDeletion.Keys(tcBillFilter, tcDbillCashsettlementfilter, tcDbillFosettlementfilter, tcCbillCashsettlementfilter, tcCbillFosettlementfilter),
                all ? "" : tcClientcode, all ? "" : picked != "" ? picked : tcClientFilter, "", "", tcStartclientname, tcEndclientname, tnProductcode, tnAngleselection, false,
                tlPrintatho || User.BranchID == "HO" ? "" : User.BranchID ?? "");
            // An XML report type selects file type 2 and anything else selects 1. The output type
            // PrintFile reports is discarded.
            return PrintFile(rows, ctxtFilename, lcReportType == "XML" ? 2 : 1, "ClientBill", "", out _, gcCompanyName, tnCopies);
        }
    }
}
