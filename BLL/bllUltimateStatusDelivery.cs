using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllUltimateStatusDelivery : bllBase
    {
        public bllUltimateStatusDelivery(modUser user) : base(user)
        {
        }

        static string Csv(string list)
        {
            return (list ?? "").Replace(" ", "");
        }

        /// <summary>Per client and scrip of the settlements paying in on the date: the quantity due (positive to the client), the pay-in
        /// received and payout given (dematinout I and O; one without a book type counts against the first book type of its number) and the net still to move; filters are comma-separated lists, empty for all.</summary>
        DataTable NetRows(string firms, DateTime payinDate, string clients, string scrips, string products, bool onlyMismatch)
        {
            return GetDataTable("with d as (select t.firmnumber, t.exchangecode, t.booktypecode, t.settlementno, t.clientcode, t.scripcode, sum(t.quantity) as dueqty from trades t " +
                "join settlementmaster s on s.firmnumber = t.firmnumber and s.exchangecode = t.exchangecode and s.booktypecode = t.booktypecode and s.settlementno = t.settlementno " +
                "where s.payindate = :pdate and t.firmnumber = any(string_to_array(:firms, ',')) and (:clients = '' or t.clientcode = any(string_to_array(:clients, ','))) " +
                "and (:scrips = '' or t.scripcode = any(string_to_array(:scrips, ','))) and (:prods = '' or t.productcode = any(string_to_array(:prods, ','))) group by 1, 2, 3, 4, 5, 6), " +
                "m as (select d.*, coalesce(sum(x.quantity) filter (where x.trantype = 'I'), 0) as payinqty, coalesce(sum(x.quantity) filter (where x.trantype = 'O'), 0) as payoutqty " +
                "from d left join dematinout x on x.firmnumber = d.firmnumber and x.exchangecode = d.exchangecode and x.settlementno = d.settlementno and coalesce(x.booktypecode, (select min(b.booktypecode) " +
                "from trades b where b.firmnumber = d.firmnumber and b.exchangecode = d.exchangecode and b.settlementno = d.settlementno and b.clientcode = d.clientcode and b.scripcode = d.scripcode)) = d.booktypecode " +
                "and x.clientcode = d.clientcode and x.scripcode = d.scripcode group by 1, 2, 3, 4, 5, 6, 7) " +
                "select m.*, c.clientname, m.dueqty + m.payinqty - m.payoutqty as netqty from m left join clientmaster c on c.firmnumber = m.firmnumber and c.clientcode = m.clientcode " +
                "where not :mismatch or m.dueqty + m.payinqty - m.payoutqty <> 0 order by 1, 5, 6",
                Param(":pdate", payinDate.Date), Param(":firms", Csv(firms)), Param(":clients", Csv(clients)), Param(":scrips", Csv(scrips)), Param(":prods", Csv(products)), Param(":mismatch", onlyMismatch));
        }

        public clsZipFile getGeneralUltimateStatusDetails()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany order by firmnumber"));
        }

        public clsZipFile getNetFinalClientList(int _Angleselection, string _Ordercriteria, string _MainString, DateTime tdPoadate)
        {
            DataTable rows = ClientPickList(_Angleselection, _MainString, "");
            rows.DefaultView.Sort = rows.Columns.Contains(_Ordercriteria ?? "") ? _Ordercriteria : "";
            return ToZipFile(rows.DefaultView.ToTable());
        }

        /// <summary>The firms of tcFirmFilter (the login's with tnLoginfirm 1); the products of _ProductFilter with tnProductgroup 1.</summary>
        public clsZipFile getNetFinalDelivery(int tnAngleselection, string tcFirmFilter, DateTime tdStartdate, int tnProductgroup, string tcClientfilter, string tcScripfilter, int tnLoginfirm, string _ProductFilter, int tnOnlymismatch, bool IsDashBoad)
        {
            return ToZipFile(NetRows(tnLoginfirm == 1 ? User.FirmNumber : tcFirmFilter, tdStartdate, tcClientfilter, tcScripfilter, tnProductgroup == 1 ? _ProductFilter : "", tnOnlymismatch == 1));
        }

        /// <summary>The client's (ClientCode, else the criteria's clients) net deliveries, written to the criteria's file.</summary>
        public clsZipFile getUltimateDosFile(string ClientCode, UltimateStatusDeliveryCriteria objUltimateStatusDeliveryCriteria)
        {
            UltimateStatusDeliveryCriteria c = objUltimateStatusDeliveryCriteria;
            return WriteReportFile(NetRows(string.IsNullOrEmpty(c.FirmFilter) ? User.FirmNumber : c.FirmFilter, c.StartDate, string.IsNullOrEmpty(ClientCode) ? c.ClientFilter : ClientCode,
                c.ScripFilter, "", c.OnlyMismatch == 1), c.FileName, "UltimateDelivery.csv", null);
        }
    }
}
