/*
 * Marks and lists DVP breakups for clients that have a custodian. SetCustodialDVPBreakup adds or
 * removes a mark keyed by firm, exchange, book type, settlement, client and scrip.
 * getCustodialClientlisttable sums trades per such key and sets breakup when a mark matches, so it
 * shows what the first method wrote.
 */
using Model;

namespace BLL
{
    public class bllCustodianDVPTradeBreakup : bllBase
    {
        public bllCustodianDVPTradeBreakup(modUser user) : base(user)
        {
        }

        public string SetCustodialDVPBreakup(string Exchcode, string Groupcode, int Vallan, string ClientCode, string ScripCode, string Operation)
        {
            // A breakup row holds only its key columns, so this insert also fills the edit slot.
            // On conflict do nothing makes a repeated add change nothing.
            const string add = "insert into custodialdvpbreakup values (:firm, :exch, :book, :settl, :client, :scrip) on conflict do nothing";
            return SaveByAction("DVP breakup", Operation, add, add, @"delete from custodialdvpbreakup where firmnumber = :firm and exchangecode = :exch and booktypecode = :book
 and settlementno = :settl and clientcode = :client and scripcode = :scrip", Param(":firm", User.FirmNumber), Param(":exch", Exchcode ?? ""), Param(":book", Groupcode ?? ""),
                Param(":settl", Vallan), Param(":client", ClientCode ?? ""), Param(":scrip", ScripCode ?? ""));
        }

        public clsZipFile getCustodialClientlisttable(string tcCashstring, string tcFostring, int tnclientcodeAngle, int tnScripCodeAngle)
        {
            // Sort example: tnclientcodeAngle 1 and tnScripCodeAngle 0 give order by 5, 7, 1, 3,
            // which is client name, scrip code, exchange, then settlement.
            return ToZipFile(GetDataTable(@"select exchangecode, booktypecode, settlementno, clientcode, clientname, custodiancode, scripcode, sum(quantity) as quantity,
 bool_or(b.clientcode is not null) as breakup from trades t join clientmaster using (firmnumber, clientcode)
  left join custodialdvpbreakup b using (firmnumber, exchangecode, booktypecode, settlementno, clientcode, scripcode) left join (select scripcode, scripname from scripmaster) s using (scripcode)
 where custodiancode is not null and firmnumber = :firm and " + bllTransactionDeletion.SettlementIn + " group by 1, 2, 3, 4, 5, 6, 7 order by " + (tnclientcodeAngle == 1 ? "5" : "4") + ", " + (tnScripCodeAngle == 1 ? "max(s.scripname)" : "7") + ", 1, 3",
                Param(":firm", User.FirmNumber), Param(":setl", bllTransactionDeletion.Keys(tcCashstring, tcFostring))));
        }
    }
}
