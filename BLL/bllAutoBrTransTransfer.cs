using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Trade transfer between clients, OFS allocation and daily settlement edit; filters as bllTransactionDeletion reads them.</summary>
    public class bllAutoBrTransTransfer : bllBase
    {
        public bllAutoBrTransTransfer(modUser user) : base(user)
        {
        }

        bllTransactionDeletion Lists => new bllTransactionDeletion(User);

        /// <summary>"" for an active client, else why not.</summary>
        public string CheckActiveInactiveClients(string Clientcode, string Calledfrom)
        {
            object active = ExecuteScalar("SELECT active FROM clientmaster WHERE firmnumber = :firm AND clientcode = :client", Param(":firm", User.FirmNumber), Param(":client", Clientcode));
            return active == null ? "Client " + Clientcode + " not found" : (bool)active ? "" : "Client " + Clientcode + " is inactive";
        }

        /// <summary>Moves the trades listed in the file (a trade id a line; only buys or sales with tcTrantype B or S) of the settlement to the clearing exchange, book type and settlement.</summary>
        public string UpdateClDailytranedit(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcXmlfile, string tcTrantype, string tcClearexchcode, string tcClearbooktypecode, int tnClearsettlement)
        {
            int rows = ExecuteNonQuery("UPDATE trades SET exchangecode = :cx, booktypecode = :cb, settlementno = :cs WHERE firmnumber = :firm AND exchangecode = :x AND booktypecode = :b " +
                "AND settlementno = :s AND CAST(tradeid AS varchar) = ANY(string_to_array(:ids, ',')) AND (:type NOT IN ('B', 'S') OR (:type = 'B') = (quantity > 0))", Param(":cx", tcClearexchcode), Param(":cb", tcClearbooktypecode),
                Param(":cs", tnClearsettlement), Param(":firm", User.FirmNumber), Param(":x", tcExchcode), Param(":b", tcBooktypecode), Param(":s", tnSettlement),
                Param(":ids", bllTransactionDeletion.Ids(tcXmlfile)), Param(":type", ((tcTrantype ?? "").Trim() + " ").Substring(0, 1).ToUpper()));
            return rows + " trade(s) moved to " + tcClearexchcode + " " + tcClearbooktypecode + " " + tnClearsettlement;
        }

        /// <summary>Allocates the client's OFS trades of the date in the scrip to the clients the file names, a "tradeid|clientcode" line each.</summary>
        public string UpdateOfsTrftran(List<getSettlementMaster> mList, string tcXmlfile, string tcClientcode, string tcScripcode, DateTime tdTrandate)
        {
            int rows = 0;
            foreach (string[] line in ReadUpload(tcXmlfile))
                rows += ExecuteNonQuery("UPDATE trades t SET clientcode = :new WHERE firmnumber = :firm AND tradeid = :id AND clientcode = :client AND scripcode = :scrip AND tradedate = :d AND " + bllTransactionDeletion.SettlementIn,
                    Param(":new", line[1].Trim()), Param(":firm", User.FirmNumber), Param(":id", int.Parse(line[0])), Param(":client", tcClientcode), Param(":scrip", tcScripcode),
                    Param(":setl", bllTransactionDeletion.Keys(mList)), Param(":d", tdTrandate.Date));
            return rows + " OFS trade(s) allocated";
        }

        /// <summary>The trades the file lists (a trade id a line) with the brokerage and net rate they take under ReplaceCode (else their own client)
        /// and product (else their own): the normal brokerage % of the client's code for the product, else of the client's brokerage code.</summary>
        public clsZipFile fngetclientnetrate(string lcFileName, string ReplaceCode, int ReplaceProdcutCode, string OptionName)
        {
            return ToZipFile(GetDataTable(@"SELECT t.tradeid, t.clientcode, n.clientcode AS newclient, COALESCE(NULLIF(:product, ''), t.productcode) AS productcode, t.scripcode, t.quantity, t.rate,
       ROUND(ABS(t.quantity) * t.rate * COALESCE(r.brokerage, 0) / 100, 4) AS brokerage, ROUND(t.rate * (1 + SIGN(t.quantity) * COALESCE(r.brokerage, 0) / 100), 4) AS netrate
  FROM trades t
  JOIN clientmaster n ON n.firmnumber = t.firmnumber AND n.clientcode = COALESCE(NULLIF(:client, ''), t.clientcode)
  LEFT JOIN brokeragevariation v ON v.firmnumber = t.firmnumber AND v.clientcode = n.clientcode AND v.chargetype = 'B' AND CAST(v.productcode AS varchar) = COALESCE(NULLIF(:product, ''), t.productcode)
  LEFT JOIN brokeragerate r ON r.firmnumber = t.firmnumber AND r.kind = 'N' AND r.slot = 1 AND r.exchangecode = t.exchangecode AND r.code = COALESCE(v.chargecode, n.brokeragecode)
 WHERE t.firmnumber = :firm AND CAST(t.tradeid AS varchar) = ANY(string_to_array(:ids, ',')) ORDER BY t.tradeid",
                Param(":product", ReplaceProdcutCode > 0 ? ReplaceProdcutCode.ToString() : ""), Param(":client", ReplaceCode ?? ""), Param(":firm", User.FirmNumber),
                Param(":ids", bllTransactionDeletion.Ids(lcFileName))));
        }

        public clsZipFile getBrTrnClientlisttable(string tcCashstring, string tcFostring, string CalledFrom, string tcOption, DateTime tdTransactiondate, string lcFilter, int tnRecalculatebrokerage, ModAutoBrTransTransfer loRow)
        {
            return ToZipFile(Lists.Clients(bllTransactionDeletion.Keys(tcCashstring, tcFostring), lcFilter, loRow?.BranchCode));
        }

        public clsZipFile getOFSTrntrfdet(List<getSettlementMaster> mList, DateTime tdTransactiondate, string tcClientcode, string tcScripcode, string tcBuysell, string tcAllocationmethod)
        {
            return ToZipFile(Lists.Trades(bllTransactionDeletion.Keys(mList), tdTransactiondate, tdTransactiondate, tcClientcode, tcScripcode, tcBuysell));
        }

        public clsZipFile getTransactionDataforBrTransfer(string tcCashsettlementfilter, string tcFosettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcTerminalfilter, int tnInstitutionalmarker, string tcProductfilter, string tcTransactiontype, string tcTerminalcodefilter, string tchecklockstatus, string tcTradenumber, string tcTradesource, string tcCpCode, string tcTrfClientcode, DateTime tdTransactiondate, bool lbProductchange, int tnProductcode)
        {
            return ToZipFile(Lists.Trades(bllTransactionDeletion.Keys(tcCashsettlementfilter, tcFosettlementfilter), tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcTransactiontype,
                tcTerminalfilter, tcProductfilter, tcTradenumber, "", tnInstitutionalmarker, tchecklockstatus));
        }

        /// <summary>Moves each trade the file lists (institutional ones only with tnInstmarker 1), a "tradeid|clientcode|brokerage" line as getclientnetrate gives it, to that client and brokerage.</summary>
        public string setClienttradesforbrtrf(string lcFileName, int tnInstmarker)
        {
            int rows = 0;
            foreach (string[] line in ReadUpload(lcFileName))
                rows += ExecuteNonQuery("UPDATE trades t SET clientcode = c.clientcode, branchcode = c.branchcode, brokerage = :brok FROM clientmaster c " +
                    "WHERE t.firmnumber = :firm AND t.tradeid = :id AND c.firmnumber = t.firmnumber AND c.clientcode = :client AND (:inst <> 1 OR t.instmark = 1)",
                    Param(":brok", decimal.Parse(line[2], System.Globalization.CultureInfo.InvariantCulture)), Param(":firm", User.FirmNumber), Param(":id", int.Parse(line[0])), Param(":client", line[1].Trim()), Param(":inst", tnInstmarker));
            return rows + " trade(s) transferred";
        }
    }
}
