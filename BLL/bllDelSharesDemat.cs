using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllDelSharesDemat : bllBase
    {
        public bllDelSharesDemat(modUser user) : base(user)
        {
        }

        /// <summary>Per firm, client and scrip of the settlement (any settlement when 0) the net quantity sold (due), the quantity delivered in demat (dematinout in) and
        /// what is pending, for the firms, clients and scrips listed (the user's firm, all clients and scrips when none); only the mismatches when asked.</summary>
        internal DataTable Deliveries(string firms, string exchange, string bookType, int settlement, string clients, string scrips, bool onlyMismatch)
        {
            return GetDataTable(@"select t.*, c.clientname, d.delivered, t.due - d.delivered as pending from (
select firmnumber, exchangecode, booktypecode, settlementno, clientcode, scripcode, -sum(quantity) as due from trades
 where firmnumber = any(:firms) and exchangecode = :exch and (:book = '' or booktypecode = :book) and (:setl = 0 or settlementno = :setl)
   and (cardinality(:clients) = 0 or clientcode = any(:clients)) and (cardinality(:scrips) = 0 or scripcode = any(:scrips))
 group by 1, 2, 3, 4, 5, 6 having sum(quantity) < 0) t
  join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
  cross join lateral (select coalesce(sum(quantity), 0) as delivered from dematinout x where x.firmnumber = t.firmnumber and x.exchangecode = t.exchangecode
        and coalesce(x.booktypecode, t.booktypecode) = t.booktypecode and x.settlementno = t.settlementno and x.clientcode = t.clientcode and x.scripcode = t.scripcode and x.trantype = 'I') d
 where not :mismatch or t.due <> d.delivered order by 1, 4, 5, 6",
                Param(":firms", bllBeneficiaryHolding.Codes(string.IsNullOrWhiteSpace(firms) ? User.FirmNumber : firms)), Param(":exch", exchange ?? ""), Param(":book", bookType ?? ""),
                Param(":setl", settlement), Param(":clients", bllBeneficiaryHolding.Codes(clients)), Param(":scrips", bllBeneficiaryHolding.Codes(scrips)), Param(":mismatch", onlyMismatch));
        }

        /// <summary>The clients with trades in the cash or F&amp;O settlements listed up to the POA date, sorted by the column _Ordercriteria names (else by name with angle 1, or code).</summary>
        public clsZipFile getClientList(int _Angleselection, string _Ordercriteria, string _Cashstring, string _Fostring, DateTime tdPoadate)
        {
            DataTable rows = GetDataTable("select c.clientcode, c.clientname, c.branchcode, c.familycode from clientmaster c where c.firmnumber = :firm and exists (select 1 from trades t " +
                "where t.firmnumber = c.firmnumber and t.clientcode = c.clientcode and t.tradedate <= :poa and " + bllTransactionDeletion.SettlementIn + ") order by " + (_Angleselection == 1 ? "2" : "1"),
                Param(":firm", User.FirmNumber), Param(":poa", tdPoadate.Date), Param(":setl", bllTransactionDeletion.Keys(_Cashstring, _Fostring)));
            if (rows.Columns.Contains(_Ordercriteria ?? ""))
                rows.DefaultView.Sort = _Ordercriteria;
            return ToZipFile(rows.DefaultView.ToTable());
        }

        public clsZipFile getDelSharesDemat(DelSharesDematCriteria objDelSharesDematCriteria)
        {
            DelSharesDematCriteria c = objDelSharesDematCriteria;
            return ToZipFile(Deliveries("", c.ExchangeCode, c.BookTypeCode, c.Settlement, c.ClientFilter, c.ScripFilter, c.OnlyMismatch == 1));
        }

        public clsZipFile getDelSharesDematDosFile(string Clientcodes, DelSharesDematCriteria objDelSharesDematCriteria)
        {
            DelSharesDematCriteria c = objDelSharesDematCriteria;
            return WriteReportFile(Deliveries("", c.ExchangeCode, c.BookTypeCode, c.Settlement, string.IsNullOrWhiteSpace(Clientcodes) ? c.ClientFilter : Clientcodes, c.ScripFilter, c.OnlyMismatch == 1),
                c.FileName, "DelSharesDemat.csv", null);
        }
    }
}
