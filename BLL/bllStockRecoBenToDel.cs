/*
 * Reconciles what each client sold in the settlements paid in on a date against what the client
 * holds in the beneficiary account. It also values client holdings at the last traded rate.
 * Stockreco and StockrecoBreakup run the same reconciliation query, with the breakup narrowed by
 * client, branch and scrip. The two valuation entry points share one holdings query and differ
 * only in returning rows or a print file.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllStockRecoBenToDel : bllBase
    {
        public bllStockRecoBenToDel(modUser user) : base(user)
        {
        }

        /// <summary>Per client and scrip: the quantity sold in the settlements paid in on the date (due) against the client's beneficiary
        /// holding (dematinout in less out up to then), and the shortfall; the auction pay-in and close-out dates beside.</summary>
        DataTable Reco(DateTime payin, int angle, string client, string branch, string scrip, DateTime auction, DateTime closeout)
        {
            // Sales are stored as negative quantities, so due keeps only client-scrip pairs whose
            // net trade is negative and flips the sign. Held counts 'I' as in and every other
            // transaction type as out. A client who sold 100 and holds 60 shows shortqty 40; one
            // holding 150 shows 0, because greatest clamps the negative. An empty client, branch
            // or scrip filter passes every row, and angle 1 orders by client name, any other value
            // by code.
            return GetDataTable(@"with due as (
    select t.clientcode, t.scripcode, -sum(t.quantity) dueqty from trades t
      join settlementmaster s on s.firmnumber = t.firmnumber and s.exchangecode = t.exchangecode and s.booktypecode = t.booktypecode and s.settlementno = t.settlementno
     where t.firmnumber = :firm and s.payindate = :payin group by 1, 2 having sum(t.quantity) < 0),
held as (
    select clientcode, scripcode, sum(case trantype when 'I' then quantity else -quantity end) heldqty from dematinout
     where firmnumber = :firm and transdate <= :payin group by 1, 2)
select d.clientcode, c.clientname, c.branchcode, d.scripcode, d.dueqty, coalesce(h.heldqty, 0) heldqty,
       greatest(d.dueqty - coalesce(h.heldqty, 0), 0) shortqty, cast(:auction as date) auctionpayindate, cast(:closeout as date) closeoutdate
  from due d join clientmaster c on c.firmnumber = :firm and c.clientcode = d.clientcode
  left join held h on h.clientcode = d.clientcode and h.scripcode = d.scripcode
 where (:client = '' or d.clientcode = :client) and (:branch = '' or c.branchcode = :branch) and (:scrip = '' or d.scripcode = :scrip)
 order by " + (angle == 1 ? "c.clientname" : "d.clientcode") + ", d.scripcode",
                Param(":firm", User?.FirmNumber), Param(":payin", payin.Date), Param(":auction", auction.Date), Param(":closeout", closeout.Date),
                Param(":client", client ?? ""), Param(":branch", branch ?? ""), Param(":scrip", scrip ?? ""));
        }

        public clsZipFile Stockreco(DateTime tdPayindate, int tnAngleselection, DateTime tdAuctionPayindate, DateTime tdCloseoutdate, string OptionType)
        {
            // Empty filters cover every client, branch and scrip.
            return ToZipFile(Reco(tdPayindate, tnAngleselection, "", "", "", tdAuctionPayindate, tdCloseoutdate));
        }

        public clsZipFile StockrecoBreakup(DateTime tdPayindate, int tnAngleselection, string tcClientcode, string tcBranchcode, string tcScripcode, DateTime tdAuctionPayindate, DateTime tdCloseoutdate)
        {
            return ToZipFile(Reco(tdPayindate, tnAngleselection, tcClientcode, tcBranchcode, tcScripcode, tdAuctionPayindate, tdCloseoutdate));
        }

        /// <summary>Each client's holdings (net trades) up to the date, valued at each scrip's last traded rate.</summary>
        DataTable Valuation(int angle, DateTime upto)
        {
            // The query after HoldingsSql is bound to the login's firm, with empty :exchanges and
            // :clients values. Only positive net quantities are kept, and a scrip with no rate is
            // valued at 0.
            return GetDataTable(HoldingsSql + @"select p.clientcode, c.clientname, p.scripcode, p.netqty, coalesce(px.lastrate, 0) lastrate, round(p.netqty * coalesce(px.lastrate, 0), 2) stockvalue
  from pos p join clientmaster c on c.firmnumber = p.firmnumber and c.clientcode = p.clientcode left join px on px.scripcode = p.scripcode
 where p.netqty > 0 order by " + (angle == 1 ? "c.clientname" : "p.clientcode") + ", p.scripcode",
                Param(":asof", upto.Date), Param(":firms", User?.FirmNumber ?? ""), Param(":exchanges", ""), Param(":clients", ""));
        }

        public clsZipFile getDosStockValuation(int tnAngleselection, DateTime tdHoldingupto, int tnFileType, int tncopies, string tcfilename, string OptionType, string tcReportOutput, out string p_OutputType)
        {
            return PrintFile(Valuation(tnAngleselection, tdHoldingupto), tcfilename, tnFileType, "StockValuation", null, out p_OutputType, null, tncopies);
        }

        public clsZipFile getStockValuation(int tnAngleselection, DateTime tdHoldingupto)
        {
            return ToZipFile(Valuation(tnAngleselection, tdHoldingupto));
        }
    }
}
