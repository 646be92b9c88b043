/*
 * Stores and reads offline orders. Each save takes an order number one past the firm's highest and
 * writes one offlineorder row per grid line, all sharing that number. The other methods read a
 * day's orders, beneficiaries' net demat holdings with a market rate, a scrip's latest trade in a
 * settlement, and the year's setup parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllOfflineOrderEntry : bllBase
    {
        public bllOfflineOrderEntry(modUser user) : base(user)
        {
        }

        public clsZipFile RefereshData(DateTime previuosDate)
        {
            // Only the date part is bound, so the query matches the calendar day whatever time
            // previuosDate carries.
            return ToZipFile(GetDataTable("select * from offlineorder where firmnumber = :firm and orderdate = :d order by orderno, lineno",
                Param(":firm", User?.FirmNumber), Param(":d", previuosDate.Date)));
        }

        public string SaveOfflineEntry(ModOfflineOrderEntry formParam, List<ModOfflineOrderEntryGrid> gridParam)
        {
            // coalesce yields 1 for a firm's first order; if the highest existing number is 41,
            // this order gets 42.
            int orderNo = Convert.ToInt32(ExecuteScalar("select coalesce(max(orderno), 0) + 1 from offlineorder where firmnumber = :firm", Param(":firm", User?.FirmNumber)));
            // Line numbers run from 1 to Count in grid order. The insert lists no columns, so the
            // values must follow the table's column order. An empty grid writes nothing but still
            // reports the order number.
            for (int i = 0; i < gridParam.Count; i++)
                ExecuteNonQuery(@"insert into offlineorder values (:firm, :no, :line, :d, :ex, :bt, :st, :cl, :sc, :bs, :qty, :rate)", Param(":firm", User?.FirmNumber), Param(":no", orderNo), Param(":line", i + 1),
                    Param(":d", formParam.OrderDate.Date), Param(":ex", formParam.ExchangeCode), Param(":bt", formParam.BookTypeCode), Param(":st", formParam.SettlementNo),
                    Param(":cl", formParam.ClientCode), Param(":sc", gridParam[i].ScripCode), Param(":bs", gridParam[i].BuySell), Param(":qty", gridParam[i].Quantity), Param(":rate", gridParam[i].Rate));
            return "Order " + orderNo + " saved with " + gridParam.Count + " line(s)";
        }

        public clsZipFile getBenHolding(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, DateTime tdMarketdate)
        {
            // Trantype 'I' adds the quantity and any other trantype subtracts it, so 100 in and 30
            // out gives 70. The market rate is the latest CM trade on or before tdMarketdate, or
            // null if there is none. :all = 1 drops the exchange filter, and a blank beneficiary
            // takes all beneficiaries.
            return ToZipFile(GetDataTable(@"select d.beneficiaryid, d.scripcode, sum(case when d.trantype = 'I' then d.quantity else -d.quantity end) as quantity,
  (select t.rate from trades t where t.scripcode = d.scripcode and t.segment = 'CM' and t.tradedate <= :md order by t.tradedate desc limit 1) as marketrate
  from dematinout d where d.firmnumber = :firm and d.transdate <= :td and (:all = 1 or d.exchangecode = :ex) and (:ben = '' or d.beneficiaryid = :ben)
 group by 1, 2 order by 1, 2",
                Param(":firm", User?.FirmNumber), Param(":td", tdTransactiondate.Date), Param(":md", tdMarketdate.Date), Param(":all", tnEntireexchange),
                Param(":ex", tcExchange ?? ""), Param(":ben", tcBeneficiaryfilter ?? "")));
        }

        /// <summary>The scrip's last trade date in the settlement; Marketrate its rate.</summary>
        public string getExchnageAndClosingMarket(string exchange, string booktype, int settlement, string tcScripCode, out string Marketrate)
        {
            DataTable rows = GetDataTable(@"select to_char(tradedate, 'DD/MM/YYYY'), cast(rate as text) from trades where firmnumber = :firm and exchangecode = :ex and booktypecode = :bt
  and settlementno = :st and scripcode = :sc order by tradedate desc, tradeid desc limit 1",
                Param(":firm", User?.FirmNumber), Param(":ex", exchange), Param(":bt", booktype), Param(":st", settlement), Param(":sc", tcScripCode));
            // If no trade matches, both the rate and the returned date are empty. Otherwise they
            // come from the newest trade, with ties on date going to the highest tradeid, and the
            // date is formatted as DD/MM/YYYY.
            Marketrate = rows.Rows.Count == 0 ? "" : rows.Rows[0][1].ToString();
            return rows.Rows.Count == 0 ? "" : rows.Rows[0][0].ToString();
        }

        public clsZipFile getSetupParameters(string Option)
        {
            // A null or empty Option returns every parameter for the firm and year.
            return ToZipFile(GetDataTable("select parametername, parametervalue from setupparameters where firmnumber = :firm and financialyear = :year and (:opt = '' or parametername = :opt)",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":opt", Option ?? "")));
        }
    }
}
