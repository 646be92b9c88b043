/*
 * Supports a portfolio export. It provides product and client lookups, then a net-position query
 * whose rows are always written to one CSV and to two XML files split by segment. The Nbfc
 * fragment is shared by the client list and the position query. It needs the clientmaster alias c
 * and an :nbfc parameter.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllMilesSoftwareExport : bllBase
    {
        /// <summary>
        /// :nbfc 0 switches the filter off. Any other value keeps only clients with a row in
        /// nbfcctclterminal.
        /// </summary>
        const string Nbfc = " and (:nbfc = 0 or exists (select 1 from nbfcctclterminal n where n.firmnumber = c.firmnumber and n.clientcode = c.clientcode))";

        public bllMilesSoftwareExport(modUser user) : base(user)
        {
        }

        public clsZipFile getPortfolioProduct()
        {
            return ToZipFile(GetDataTable("select productcode, productname from productmaster order by 1"));
        }

        /// <summary>Clients whose code (name with _Angleselection 1) starts with _MainString, sorted by the column _Ordercriteria.</summary>
        public clsZipFile getClientListTable(int _Angleselection, string _Ordercriteria, string _MainString, string _tcFirmFilter, int tnOnlynbfc)
        {
            // The match column is chosen in code, so only clientname or clientcode can appear in
            // the SQL. The prefix itself goes in as a parameter.
            DataTable rows = GetDataTable("select clientcode, clientname, branchcode, firmnumber from clientmaster c where firmnumber = any(string_to_array(:firms, ',')) and " +
                (_Angleselection == 1 ? "clientname" : "clientcode") + " ilike :main || '%'" + Nbfc, Param(":firms", bllMaxPosLmt.Firms(User, _tcFirmFilter)), Param(":main", _MainString ?? ""), Param(":nbfc", tnOnlynbfc));
            // The sort is applied only when _Ordercriteria names a returned column, otherwise by
            // clientcode. ToTable copies the rows in that sorted order.
            rows.DefaultView.Sort = rows.Columns.Contains(_Ordercriteria ?? "") ? _Ordercriteria : "clientcode";
            return ToZipFile(rows.DefaultView.ToTable());
        }

        /// <summary>Net quantity and value per segment, client, scrip (and terminal) over the dates (from the start with tnIncludebf 1): cash rows into the
        /// cash XML file, others into the derivative one, all into _FileExport.</summary>
        public clsZipFile getPortfolioexport(DateTime tdStartDate, DateTime tdEndDate, string tcClientFilter, string tcSegment, int tnAngleSelection, bool ShowDataGrid, int tnEntireProduct, string tcProduct, int tnTerminalExport, out clsZipFile _FileExport, int tnOnlynbfc, int tnEntirebranch, string tcBranchfilter, int tnIncludebf, out string tcCashXMLFile, out string tcDervXMLFile)
        {
            // :bf 1 drops the start-date bound, so every trade up to the end date counts. With
            // :term 0 the terminal is null and terminals fold together in the group by. Rows sort
            // by segment, then by name when angle is 1, then by code, scrip and terminal.
            DataTable rows = GetDataTable(@"select t.clientcode, c.clientname, t.segment, t.scripcode, case when :term = 1 then t.terminalcode end terminal, sum(quantity) netqty
, sum(quantity * rate) netvalue from trades t join clientmaster c using (firmnumber, clientcode) where t.firmnumber = :firm
 and t.tradedate <= :ed and (:bf = 1 or t.tradedate >= :sd) and (:cl = '' or t.clientcode = any(string_to_array(:cl, ','))) and (:seg = '' or t.segment = :seg)
 and (:allp = 1 or t.productcode = any(string_to_array(:prod, ','))) and (:allb = 1 or c.branchcode = any(string_to_array(:br, ',')))" + Nbfc +
 " group by 1, 2, 3, 4, 5 order by 3, case when :angle = 1 then c.clientname end, 1, 4, 5", Param(":term", tnTerminalExport), Param(":firm", User.FirmNumber), Param(":ed", tdEndDate.Date),
                Param(":bf", tnIncludebf), Param(":sd", tdStartDate.Date), Param(":cl", bllTransactionDeletion.Keys(tcClientFilter)), Param(":seg", tcSegment ?? ""), Param(":allp", tnEntireProduct),
                Param(":prod", bllTransactionDeletion.Keys(tcProduct)), Param(":allb", tnEntirebranch), Param(":br", bllTransactionDeletion.Keys(tcBranchfilter)), Param(":nbfc", tnOnlynbfc), Param(":angle", tnAngleSelection));
            _FileExport = WriteExportFile("Portfolio.csv", rows, ",", true);
            // The filter strings use DataView RowFilter syntax: CM rows go to the cash file and
            // all other segments to the derivative file.
            tcCashXMLFile = Xml(rows, "segment = 'CM'", "PortfolioCash.xml");
            tcDervXMLFile = Xml(rows, "segment <> 'CM'", "PortfolioDerv.xml");
            // The files are written whether or not the grid is wanted. The grid table is returned
            // only when ShowDataGrid is true.
            return ShowDataGrid ? ToZipFile(rows) : null;
        }

        static string Xml(DataTable rows, string filter, string fileName)
        {
            // Naming the filtered copy Portfolio gives each row's XML element that name. Only the
            // bare file name is returned, not the path.
            new DataView(rows, filter, "", DataViewRowState.CurrentRows).ToTable("Portfolio").WriteXml(getDownloadPath(fileName));
            return fileName;
        }
    }
}
