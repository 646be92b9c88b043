/*
 * Moves a settlement's net trade positions into the clients' opening portfolio (openingstock kind
 * P). The same query feeds both the CSV file and, unless tlOnlyFile is set, an upsert that merges
 * quantities and rates into existing holdings.
 */
using System;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllPortfolioPosition : bllBase
    {
        public bllPortfolioPosition(modUser user) : base(user)
        {
        }

        public clsZipFile getExchangeCode()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename from exchangemaster order by 1"));
        }

        /// <summary>The net positions of the exchange's settlement (only portfolio clients, those with opening portfolio rows, when asked), written to a file;
        /// unless only the file is asked, added to the clients' opening portfolio: an addition blended into its rate, a reduction keeping it.</summary>
        public clsZipFile Myportfoliotransfer(int tnTrfsettlement, int tnOnlyPortclient, string tcExportcriteria, string tcExchangecode, string tcMethod, int tnInternalcodecompare, bool tlOnlyFile)
        {
            // The rate is the quantity-weighted average. For example, 10 at 100 and 10 at 110 give
            // 20 at 105. Because sells are in the net, the average divides by the net quantity.
            const string positions = @"select t.clientcode, t.scripcode, sum(t.quantity) quantity, round(sum(t.quantity * t.rate) / sum(t.quantity), 4) rate from trades t
 where t.firmnumber = :firm and t.exchangecode = :ex and t.settlementno = :st
 and (:only = 0 or exists (select 1 from openingstock o where o.firmnumber = t.firmnumber and o.kind = 'P' and o.clientcode = t.clientcode))
 group by 1, 2 having sum(t.quantity) <> 0 order by 1, 2";
            // Each statement gets its own fresh parameter objects.
            Func<OracleParameter[]> binds = () => new[] { Param(":firm", User.FirmNumber), Param(":ex", tcExchangecode ?? ""), Param(":st", tnTrfsettlement), Param(":only", tnOnlyPortclient) };
            DataTable rows = GetDataTable(positions, binds());
            // Same-sign quantities blend the rate, so 100 at 50 plus 50 at 62 gives 150 at 54. A
            // smaller opposite move keeps the old rate, and a larger one takes the new rate. A
            // result of zero keeps the old rate through nullif and coalesce.
            if (!tlOnlyFile)
                ExecuteNonQuery(@"insert into openingstock (firmnumber, kind, clientcode, scripcode, quantity, rate) select :firm, 'P', x.* from (" + positions + @") x
 on conflict (firmnumber, kind, clientcode, scripcode) do update set quantity = openingstock.quantity + excluded.quantity,
 rate = case when openingstock.quantity * excluded.quantity >= 0 then coalesce(round((openingstock.quantity * openingstock.rate + excluded.quantity * excluded.rate) / nullif(openingstock.quantity + excluded.quantity, 0), 4), openingstock.rate)
 when abs(excluded.quantity) <= abs(openingstock.quantity) then openingstock.rate else excluded.rate end", binds());
            // The file name carries the exchange and settlement, for example portfolio_X_12.csv.
            return WriteReportFile(rows, "portfolio_" + tcExchangecode + "_" + tnTrfsettlement + ".csv", "portfolio.csv", null);
        }
    }
}
