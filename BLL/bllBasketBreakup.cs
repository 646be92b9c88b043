using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Settlement files: a list names settlements (EXCHCODE, GROUPCODE, VALLAN); the selected (Nselect) ones are read.</summary>
    public class bllBasketBreakup : bllBase
    {
        const string BuySell = "sum(greatest(t.quantity, 0)) buyqty, -sum(least(t.quantity, 0)) sellqty, sum(t.quantity) netqty";

        public bllBasketBreakup(modUser user) : base(user)
        {
        }

        OracleParameter Firm => Param(":firm", User.FirmNumber);

        /// <summary>select (its from naming trades t) over the firm's trades of the selected settlements, then tail.</summary>
        DataTable Trades(List<ExchSpanMarginSC> list, string select, string tail, params OracleParameter[] more)
        {
            string[] keys = list.Where(x => x.Nselect).Select(x => x.EXCHCODE + "|" + x.GROUPCODE + "|" + x.VALLAN).ToArray();
            return GetDataTable(select + " where t.firmnumber = :firm and t.exchangecode || '|' || t.booktypecode || '|' || t.settlementno = any(:setl) " + tail,
                more.Concat(new[] { Firm, Param(":setl", keys) }).ToArray());
        }

        /// <summary>Per client and scrip, the net sale beyond the holding bought before the settlement's first trade; the highest rate traded as close-out rate.</summary>
        DataTable Shortage(List<ExchSpanMarginSC> list)
        {
            DataTable rows = Trades(list, @"select t.clientcode, t.scripcode, -sum(t.quantity) - coalesce((select sum(p.quantity) from trades p where p.firmnumber = :firm
 and p.clientcode = t.clientcode and p.scripcode = t.scripcode and p.tradedate < min(t.tradedate)), 0) shortqty, max(t.rate) closeoutrate from trades t", "group by 1, 2 order by 1, 2");
            foreach (DataRow r in rows.Select("shortqty <= 0"))
                rows.Rows.Remove(r);
            return rows;
        }

        /// <summary>Each selected file's lines "scrip|value" through sql (:exch, :grp, :vallan, :d = date, else the file's DOPDATE, :f0, :f1); ErrorFlag "F" when read, else why not.</summary>
        clsZipFile Import(List<ExchSpanMarginSC> list, Func<ExchSpanMarginSC, string> file, string sql, DateTime? date, ref string error)
        {
            foreach (ExchSpanMarginSC f in list.Where(x => x.Nselect))
                try
                {
                    foreach (string[] r in ReadUpload(file(f)))
                        ExecuteNonQuery(sql, Firm, Param(":exch", f.EXCHCODE ?? ""), Param(":grp", f.GROUPCODE ?? ""), Param(":vallan", f.VALLAN), Param(":d", (date ?? f.DOPDATE).Date),
                            Param(":f0", r[0].Trim()), Param(":f1", r.Length > 1 ? r[1].Trim() : ""));
                    f.ErrorFlag = "F";
                }
                catch (Exception ex)
                {
                    f.ErrorFlag = ex.Message;
                    error += file(f) + ": " + ex.Message + Environment.NewLine;
                }
            return ToZipFile(list);
        }

        public clsZipFile GetIlluidScrip(DateTime tdFromDate, DateTime tdToDate, string OptionName)
        {
            return ToZipFile(GetDataTable(@"select tradedate, clientcode, scripcode, quantity, rate from trades t where firmnumber = :firm and tradedate between :fd and :td
 and exists (select 1 from illiquidscrip i where i.exchangecode = t.exchangecode and i.scripcode = t.scripcode and i.transdate between :fd and :td) order by 1, 2, 3",
                Firm, Param(":fd", tdFromDate.Date), Param(":td", tdToDate.Date)));
        }

        /// <summary>Mutual-fund trades of the dates at the NAV of their day: notional = quantity * (NAV - rate).</summary>
        public clsZipFile GetAuditNotionalMF(DateTime tdFromDate, DateTime tdToDate)
        {
            return ToZipFile(GetDataTable(@"select t.tradedate, t.clientcode, t.scripcode, t.quantity, t.rate, n.navrate, round(t.quantity * (n.navrate - t.rate), 2) notional from trades t
 join navrate n on n.firmnumber = t.firmnumber and n.navdate = t.tradedate and n.schemecode = t.scripcode where t.firmnumber = :firm and t.tradedate between :fd and :td order by 1, 2, 3",
                Firm, Param(":fd", tdFromDate.Date), Param(":td", tdToDate.Date)));
        }

        public clsZipFile getBranchCode()
        {
            return ToZipFile(GetDataTable("select branchcode, branchname, regioncode from branchmaster where firmnumber = :firm order by 1", Firm));
        }

        /// <summary>The trades of the date (OptionName) broken up by settlement, client and scrip.</summary>
        public clsZipFile getBasketBreakup(List<ExchSpanMarginSC> lstBasketBreakUp, DateTime OptionName)
        {
            return ToZipFile(Trades(lstBasketBreakUp, "select t.exchangecode, t.booktypecode, t.settlementno, t.clientcode, t.scripcode, " + BuySell +
                ", round(sum(abs(t.quantity) * t.rate) / sum(abs(t.quantity)), 4) avgrate from trades t", "and t.tradedate = :d group by 1, 2, 3, 4, 5 order by 1, 2, 3, 4, 5", Param(":d", OptionName.Date)));
        }

        /// <summary>The shortage file: lines "client|scrip|short quantity|close-out rate".</summary>
        public clsZipFile getShortageTradeFile(List<ExchSpanMarginSC> lstShortageTrade)
        {
            DataTable rows = Shortage(lstShortageTrade);
            return rows.Rows.Count == 0 ? null : WriteExportFile("Shortage_" + getFileName() + ".txt", rows, "|", false);
        }

        public clsZipFile getArbitrialCloseOut(List<ExchSpanMarginSC> lstArbitrialCloseOut)
        {
            DataTable rows = Shortage(lstArbitrialCloseOut);
            rows.Columns.Add("closeoutvalue", typeof(decimal));
            foreach (DataRow r in rows.Rows)
                r["closeoutvalue"] = (decimal)r["shortqty"] * (decimal)r["closeoutrate"];
            return ToZipFile(rows);
        }

        /// <summary>Havala (settlement) rates, lines "scrip|rate", as market rates of kind HAVALA.</summary>
        public clsZipFile getHavalaCopy(List<ExchSpanMarginSC> lstBasketBreakUp, ref string errorout)
        {
            return Import(lstBasketBreakUp, f => f.TCEXCHMARGINFILE ?? f.NEWFILENAME, @"insert into marketrate values (:firm, 'HAVALA', :d, :exch, :f0, cast(:f1 as numeric), :grp, :vallan)
 on conflict (firmnumber, kind, ratedate, exchangecode, scripcode) do update set rate = excluded.rate, booktypecode = :grp, settlementno = :vallan", null, ref errorout);
        }

        /// <summary>Net delivery per client and scrip, valued at the scrip's last havala rate.</summary>
        public clsZipFile getCommodityDelivery(List<ExchSpanMarginSC> lstBasketBreakUp)
        {
            return ToZipFile(Trades(lstBasketBreakUp, @"select t.clientcode, t.scripcode, sum(t.quantity) deliveryqty, max(h.rate) havalarate, round(sum(t.quantity) * max(h.rate), 2) deliveryvalue
 from trades t left join lateral (select rate from marketrate m where m.firmnumber = t.firmnumber and m.kind = 'HAVALA' and m.exchangecode = t.exchangecode and m.scripcode = t.scripcode
 order by m.ratedate desc limit 1) h on true", "group by 1, 2 having sum(t.quantity) <> 0 order by 1, 2"));
        }

        public clsZipFile getProductStockMovement(List<ExchSpanMarginSC> lstProductStockMovement)
        {
            return ToZipFile(Trades(lstProductStockMovement, "select coalesce(t.productcode, '') productcode, t.scripcode, " + BuySell + " from trades t", "group by 1, 2 order by 1, 2"));
        }

        /// <summary>No-delivery files, lines "scrip": marks the settlement's trades of the date in those scrips as no delivery.</summary>
        public clsZipFile getNoDmtDelivery(List<ExchSpanMarginSC> lstNoDmtDelivery, DateTime tdTransDate, ref String cErrorMessage)
        {
            return Import(lstNoDmtDelivery, f => f.NEWFILENAME, @"update trades set nodelivery = true where firmnumber = :firm and exchangecode = :exch and booktypecode = :grp
 and settlementno = :vallan and tradedate = :d and scripcode = :f0", tdTransDate, ref cErrorMessage);
        }
    }
}
