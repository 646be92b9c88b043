using System;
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
            const string add = "insert into custodialdvpbreakup values (:firm, :exch, :book, :settl, :client, :scrip) on conflict do nothing";
            return SaveByAction("DVP breakup", Operation, add, add, @"delete from custodialdvpbreakup where firmnumber = :firm and exchangecode = :exch and booktypecode = :book
 and settlementno = :settl and clientcode = :client and scripcode = :scrip", Param(":firm", User.FirmNumber), Param(":exch", Exchcode ?? ""), Param(":book", Groupcode ?? ""),
                Param(":settl", Vallan), Param(":client", ClientCode ?? ""), Param(":scrip", ScripCode ?? ""));
        }

        /// <summary>Custodial clients' net trades per scrip in the cash and F&amp;O settlements (exchange|book type|settlement keys), breakup true where one is saved.</summary>
        public clsZipFile getCustodialClientlisttable(string tcCashstring, string tcFostring, int tnclientcodeAngle, int tnScripCodeAngle)
        {
            return ToZipFile(GetDataTable(@"select t.exchangecode, t.booktypecode, t.settlementno, t.clientcode, c.clientname, c.custodiancode, t.scripcode, sum(t.quantity) as quantity,
 bool_or(b.clientcode is not null) as breakup from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode and c.custodiancode is not null
  left join custodialdvpbreakup b on b.firmnumber = t.firmnumber and b.exchangecode = t.exchangecode and b.booktypecode = t.booktypecode and b.settlementno = t.settlementno
   and b.clientcode = t.clientcode and b.scripcode = t.scripcode
 where t.firmnumber = :firm and " + bllTransactionDeletion.SettlementIn + " group by 1, 2, 3, 4, 5, 6, 7 order by 4, 7, 1, 3",
                Param(":firm", User.FirmNumber), Param(":setl", bllTransactionDeletion.Keys(tcCashstring, tcFostring))));
        }
    }
}
