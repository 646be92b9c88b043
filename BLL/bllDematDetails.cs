/*
 * Builds a settlement's client payout file from trades and books it back as demat out movements.
 * Payoutupload and DirectPayoutupload both call Payout. Payout nets each client's quantity per
 * scrip, subtracts pledged stock and holds back clients whose ledger is in debit unless the upload
 * is direct. It writes the file with pipe-separated fields and returns the rows. SavePayoutupload
 * reads such a file, inserts one dematinout out row per line and returns the settlement's booked
 * rows of that source. The DefaultDp join, shared with getClientmasterdetails, supplies each
 * client's default DP account.
 */
using System;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>
    /// Every query here is limited to the user's firm.
    /// </summary>
    public class bllDematDetails : bllBase
    {
        /// <summary>The client's default DP account, of a DP of the depository :dep ('' any).</summary>
        const string DefaultDp = @" left join clientdpaccount a on a.firmnumber = c.firmnumber and a.clientcode = c.clientcode and a.isdefault
 and (:dep = '' or exists (select 1 from dpmaster d where d.firmnumber = a.firmnumber and d.dpid = a.dpid and d.depository = :dep))";

        /// <summary>
        /// The user supplies the firm number used by every query.
        /// </summary>
        public bllDematDetails(modUser user) : base(user)
        {
        }

        /// <summary>Each client's payout per scrip of the settlement: its net (gross: bought) quantity less what it has pledged (when adjusted), held back while
        /// the client's ledger up to the date is in debit unless direct; no-delivery trades and (tillDate 1) those after holdingUpto left out;
        /// written as the payout file (client|scrip|quantity|dpid|beneficiary id).</summary>
        clsZipFile Payout(string exchange, string booktype, int settlement, string depository, DateTime ledgerUpto, int gross, int adjustPledge, bool direct, string fileName, int tillDate = 0, DateTime holdingUpto = default(DateTime))
        {
            // Gross 1 sums only purchases; otherwise the net quantity counts. For 100 bought and
            // 30 sold with 20 pledged and adjustment on, the result is 100 - 20 = 80 gross and 70
            // - 20 = 50 net. A client whose ledger sum up to ledgerUpto is above 0 is left out
            // unless direct. Rows at 0 or below after the pledge are dropped. Without a default
            // account the dpid and beneficiary id come out null.
            DataTable rows = GetDataTable(@"select * from (select t.clientcode, t.scripcode,
 sum(case when :gross = 1 then greatest(t.quantity, 0) else t.quantity end) - case when :adj = 1 then coalesce(max(p.qty), 0) else 0 end payoutqty, max(a.dpid) dpid, max(a.beneficiaryid) beneficiaryid
 from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode" + DefaultDp + @"
 left join (select clientcode, scripcode, sum(quantity) qty from pledgestock where firmnumber = :firm and not unmarked group by 1, 2) p on p.clientcode = t.clientcode and p.scripcode = t.scripcode
 where t.firmnumber = :firm and t.exchangecode = :ex and t.booktypecode = :bt and t.settlementno = :st and not t.nodelivery and (:till = 0 or t.tradedate <= :hold)
 and (:direct = 1 or (select coalesce(sum(amount), 0) from ledger l where l.firmnumber = t.firmnumber and l.clientcode = t.clientcode and l.voucherdate <= :upto) <= 0)
 group by t.clientcode, t.scripcode) x where payoutqty > 0 order by 1, 2",
                Param(":gross", gross), Param(":adj", adjustPledge), Param(":dep", depository ?? ""), Param(":firm", User.FirmNumber), Param(":ex", exchange ?? ""),
                Param(":bt", booktype ?? ""), Param(":st", settlement), Param(":direct", direct ? 1 : 0), Param(":upto", ledgerUpto.Date), Param(":till", tillDate), Param(":hold", holdingUpto.Date));
            // The file is written before the rows are returned, with fields in the order
            // client|scrip|quantity|dpid|beneficiaryid that SavePayoutupload reads back.
            WriteExportFile(SafeFileName(fileName, "payout.txt"), rows, "|", false);
            return ToZipFile(rows);
        }

        public clsZipFile Payoutupload(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter,
            string tcExCashsettlementfilter, string tcSource, string tcDematdetails, string tcFilename, string tcFileDirectory, string tcExchangecode, string tcBooktypecode, int tnSettlement,
            string tcDepository, DateTime tdLedgerupto, DateTime tdTransactiondate, DateTime tdTransactionplus2date, DateTime tdBuyindate, string tcPayoutallocation,
            string tcNodeliverysettlementfilter, int tnNextsalesdeliveryfirst, int tnTilldateholding, DateTime tdHoldingupto, int tnGrossPayin, bool DeleteDP89, int tnSettlementtype,
            string tcIgnorePayinpayoutsettlementfilter, int tnDp57enabled, int tnMultidp, string tcOddlotBooktypecode, int tnOddlotSettlement, int tnAdjustPledgeqty, DateTime tdPledgedate,
            string tcMainFilename, int tnCommonFileformat, int tnNSDLEncryFile)
        {
            // Of the screen's arguments only the exchange, book type, settlement, depository,
            // ledger date, gross, pledge and holding options reach Payout, as a non-direct run.
            return Payout(tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdLedgerupto, tnGrossPayin, tnAdjustPledgeqty, false, tcFilename, tnTilldateholding, tdHoldingupto);
        }

        public clsZipFile DirectPayoutupload(int tnDatasessionid, string tcCashsettlementfilter, string tcPhysicalsettlementfilter, string tcDematsettlementfilter, string tcPayinpayoutsettlementfilter,
            string tcExCashsettlementfilter, string tcDematdetails, string tcFilename, string tcFileDirectory, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository,
            DateTime tdLedgerupto, string tcNodeliverysettlementfilter, string tcExchangeOperation, DateTime tdNextSettleDate, int tnSettlementtype, string tcMainFilename,
            DateTime tdTransactiondate, int tnCommonFileformat, int tnAsbadetails)
        {
            // A direct run uses net quantities, makes no pledge adjustment and no holding-date
            // cut, and skips the ledger debit check.
            return Payout(tcExchangecode, tcBooktypecode, tnSettlement, tcDepository, tdLedgerupto, 0, 0, true, tcFilename);
        }

        /// <summary>The client with its default DP account and its ledger balance up to the date on the exchange and product ('' / 0 all); null when none.</summary>
        public ModDematDetails getClientmasterdetails(string tcExchangecode, string tcClientcode, int tnProductcode, string tcDepository, DateTime tdLedgerupto)
        {
            // An empty exchange or a product of 0 counts the ledger of every exchange or product.
            // With no matching client the list is empty and FirstOrDefault gives null.
            return GetList<ModDematDetails>(@"select c.clientcode, c.clientname, c.branchcode, a.dpid, a.beneficiaryid, (select coalesce(sum(amount), 0) from ledger l
 where l.firmnumber = c.firmnumber and l.clientcode = c.clientcode and l.voucherdate <= :upto and :ex in ('', l.exchangecode) and :prod in (0, l.productcode)) ledgerbalance
 from clientmaster c" + DefaultDp + " where c.firmnumber = :firm and c.clientcode = :cl",
                Param(":upto", tdLedgerupto.Date), Param(":ex", tcExchangecode ?? ""), Param(":prod", tnProductcode), Param(":dep", tcDepository ?? ""),
                Param(":firm", User.FirmNumber), Param(":cl", tcClientcode ?? "")).FirstOrDefault();
        }

        public clsZipFile getClientlisttable(string tcMainfilter)
        {
            // Mode 0 and an empty third argument are passed with the filter.
            return ToZipFile(ClientPickList(0, tcMainfilter, ""));
        }

        /// <summary>Books the payout file (as Payoutupload writes it) as demat out rows of the settlement on the payout date; gives the settlement's booked rows.</summary>
        public clsZipFile SavePayoutupload(string tcSource, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository, DateTime tdTransactiondate,
            string tcPayoutxmlfile, int tnHoldalwaysclear, DateTime tdPayoutdate, string tcDematdetails, DateTime tdDeliveryoutdate, bool tlDirectupload, int tnBlockrecord)
        {
            // The function builds a new set of key parameters for each of the two commands. Direct
            // uploads are tagged DIRECT and others PAYOUT, so the two kinds are read back apart.
            Func<OracleParameter[]> keys = () => new[] { Param(":firm", User.FirmNumber), Param(":ex", tcExchangecode ?? ""), Param(":bt", tcBooktypecode ?? ""),
                Param(":st", tnSettlement), Param(":src", tlDirectupload ? "DIRECT" : "PAYOUT") };
            // Fields f[1] to f[5] are client, scrip, quantity, DP id and beneficiary id. Each line
            // becomes one kind 'D' out row dated on the payout date.
            ExecuteNonQuery(@"insert into dematinout (firmnumber, kind, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity, depository, dpid, beneficiaryid, source)
 select :firm, 'D', :ex, :bt, :st, :d, f[1], f[2], 'O', CAST(f[3] AS numeric), :dep, f[4], f[5], :src from uploadrows(:f)",
                keys().Concat(new[] { Param(":d", tdPayoutdate.Date), Param(":dep", tcDepository ?? ""), Param(":f", FileText(tcPayoutxmlfile)) }).ToArray());
            // Rows booked earlier for the same settlement and source are returned along with the
            // new ones.
            return ToZipFile(GetDataTable(@"select clientcode, scripcode, quantity, dpid, beneficiaryid, transdate from dematinout
 where firmnumber = :firm and exchangecode = :ex and booktypecode = :bt and settlementno = :st and source = :src order by 1, 2", keys()));
        }
    }
}
