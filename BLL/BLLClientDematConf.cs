/*
 * Builds demat-transaction and demat-holding reports for the user's firm. Every transaction report
 * runs through the private Transactions query. Each public method supplies its own client filter
 * clause, bind parameters and sort order to that query. The result is returned as a zip file or as
 * a printed file. The holdings export first picks the client codes, then reads their net positions
 * through HoldingsSql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class BLLClientDematConf : bllBase
    {
        public BLLClientDematConf(modUser user) : base(user)
        {
        }

        /// <summary>The clients' demat in and out rows between the dates (with tnIncludebeneficiary, the transfers from the firm's beneficiary as well),
        /// of the exchange (any with tnEntireexchange 1), for the clients the where-clause selects (c is clientmaster), in the order given.</summary>
        DataTable Transactions(DateTime from, DateTime to, int includeBeneficiary, int allExch, string exchange, string where, IEnumerable<OracleParameter> binds, string order = "1, 3, 6")
        {
            // Demat rows and beneficiary transfers are merged with union all. The transfer half
            // returns rows only when :ben is 1; those rows get trantype 'B' and null DP fields.
            // Both dates are truncated, and between includes both ends. The caller's where and
            // order text are pasted in as given, so any parameter they name must be in binds. The
            // default order sorts by client code, then date, then scrip.
            return GetDataTable(@"select x.clientcode, c.clientname, x.transdate, x.exchangecode, x.settlementno, x.scripcode, x.trantype, x.quantity, x.dpid, x.beneficiaryid from (
select firmnumber, clientcode, transdate, exchangecode, settlementno, scripcode, trantype, quantity, dpid, beneficiaryid from dematinout
 union all
select firmnumber, clientcode, transferdate, exchangecode, settlementno, scripcode, 'B', quantity, null, null from bentransfer where :ben = 1) x
  join clientmaster c on c.firmnumber = x.firmnumber and c.clientcode = x.clientcode
 where x.firmnumber = :firm and x.transdate between :d1 and :d2 and (:ax = 1 or x.exchangecode = :exch) and " + where + " order by " + order,
                binds.Concat(new[] { Param(":firm", User.FirmNumber), Param(":ben", includeBeneficiary), Param(":d1", from.Date), Param(":d2", to.Date), Param(":ax", allExch), Param(":exch", exchange ?? "") }).ToArray());
        }

        /// <summary>The clients listed in tcClientfilter (all when none) whose names lie between the two names (either open when blank).</summary>
        public clsZipFile demattransaction(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, string tcClientfilter, int tnEntireexchange, string tcExchangecode, string tcStartclientnamefilter, string tcEndclientnamefilter)
        {
            // An empty client list makes cardinality 0, so every client passes. The end name gets
            // 'ZZZ' appended, so an end filter "SHAH" becomes the bound "SHAHZZZ". That lets names
            // that start with SHAH and continue with letters pass.
            return ToZipFile(Transactions(tdStartdate, tdEnddate, tnIncludebeneficiary, tnEntireexchange, tcExchangecode,
                "(cardinality(:clients) = 0 or c.clientcode = any(:clients)) and (:n1 = '' or upper(c.clientname) >= upper(:n1)) and (:n2 = '' or upper(c.clientname) <= upper(:n2) || 'ZZZ')",
                new[] { Param(":clients", bllBeneficiaryHolding.Codes(tcClientfilter)), Param(":n1", tcStartclientnamefilter ?? ""), Param(":n2", tcEndclientnamefilter ?? "") }));
        }

        /// <summary>The clients with a demat account.</summary>
        public clsZipFile getDematClient()
        {
            return ToZipFile(GetDataTable("select a.clientcode, c.clientname, a.dpid, a.beneficiaryid, a.poa from clientdpaccount a join clientmaster c on c.firmnumber = a.firmnumber and c.clientcode = a.clientcode " +
                "where a.firmnumber = :firm order by 1, 3", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getDematClientList(string tcMainstring, string tcSubstring)
        {
            // Angle 0 is passed to ClientPickList, the same value getDebitCreditNoteDetails uses.
            return ToZipFile(ClientPickList(0, tcMainstring, tcSubstring));
        }

        /// <summary>The holding file for the digital provider: the net holdings (bllBase.HoldingsSql) up to the end date of the clients picked by
        /// tcMainstring and tcSubstring, with their demat accounts, sorted by the column tcOrdercriteria names; named after the provider and the date.</summary>
        public clsZipFile getDematHldgsDatfiles(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend, string ReportLocation, string tcDigitalprovider, DateTime tdStartdate, DateTime tdEnddate, string tcFilter)
        {
            // The picked client codes are collapsed into one comma-separated string for the
            // :clients bind.
            string clients = string.Join(",", ClientPickList(tnAngleselection, tcMainstring, tcSubstring).Rows.Cast<DataRow>().Select(r => (string)r["clientcode"]));
            // With no clients the query is skipped, and an empty table with no columns is used.
            // Only positive net quantities are kept. The left joins keep a holding even when it
            // has no price, ISIN or default demat account; those columns come back null.
            DataTable rows = clients == "" ? new DataTable() : GetDataTable(HoldingsSql + @"select p.clientcode, a.dpid, a.beneficiaryid, s.isin, p.scripcode, p.netqty as quantity, px.lastrate as rate
  from pos p left join px on px.scripcode = p.scripcode left join scripmaster s on s.scripcode = p.scripcode
  left join clientdpaccount a on a.firmnumber = p.firmnumber and a.clientcode = p.clientcode and a.isdefault where p.netqty > 0 order by 1, 5",
                Param(":asof", tdEnddate.Date), Param(":firms", User.FirmNumber), Param(":exchanges", ""), Param(":clients", clients));
            // The sort is applied only when the name matches a column. Otherwise the SQL order
            // stands: client code, then scrip. ToTable below materialises whichever order is in
            // effect.
            if (rows.Columns.Contains(tcOrdercriteria ?? ""))
                rows.DefaultView.Sort = tcOrdercriteria;
            // A null provider yields a name that starts with "Holdings", followed by the end date
            // as yyyyMMdd.
            return WriteReportFile(rows.DefaultView.ToTable(), (tcDigitalprovider ?? "") + "Holdings" + tdEnddate.ToString("yyyyMMdd") + ".dat", "Holdings.dat", null);
        }

        public clsZipFile getDosdemattransaction(string tcDatacriteria, DateTime tdStartdate, DateTime tdEnddate, int tnIncludebeneficiary, int tnEntireexchange, string tcExchangecode, int tnConfirmationStment, int tnFileType, int tncopies, string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, out string p_OutputType)
        {
            var binds = new List<OracleParameter>();
            // Selection fills binds with the parameters its clause uses. That same list reaches
            // Transactions, so the clause and its binds must stay paired.
            string where = Selection(binds, "c.clientcode", "c.clientname", "c.clientcode", ctxtAlphaSelFrom, ctxtAlphaSelTo, ctxtCompNamFrom, ctxtCompNamTo, UDSstr, redAlpha, redRange, redUds, chkEntAcc);
            // With chkAlphaSel 1, the order puts client name (column 2) ahead of client code.
            return PrintFile(Transactions(tdStartdate, tdEnddate, tnIncludebeneficiary, tnEntireexchange, tcExchangecode, where, binds, chkAlphaSel == 1 ? "2, 1, 3, 6" : "1, 3, 6"), tcfilename, tnFileType, "DematTransaction", null, out p_OutputType, null, tncopies);
        }
    }
}
