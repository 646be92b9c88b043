/*
 * Books manual trades from an uploaded file. SaveManualTransEntry first refuses the whole file
 * when getCheckLockStatus reports a lock, then passes each line to Book, which inserts one trade
 * priced with the client's brokerage. The shared ClientRate fragment joins a client to its normal
 * brokerage rate for the exchange. Book uses it as written, and getClientNetRate rewrites its join
 * key to prefer a product-specific charge code. The remaining methods are lookups for exchanges,
 * scrips and clients.
 */
using System;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    public class BllManualTransEntryMTC : bllBase
    {
        public BllManualTransEntryMTC(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The left join keeps the client when no rate row exists, so users of this fragment
        /// coalesce brokerage to 0. Whoever appends it must bind :exch, :firm and :client.
        /// </summary>
        const string ClientRate = " from clientmaster c left join brokeragerate r on r.firmnumber = c.firmnumber and r.kind = 'N' and r.slot = 1 and r.exchangecode = :exch " +
            "and r.code = c.brokeragecode where c.firmnumber = :firm and c.clientcode = :client";

        public clsZipFile getMasterDtls()
        {
            // Exchanges with no settlement still appear, with a null book type. Otherwise there is
            // one row per exchange and book type pair.
            return ToZipFile(GetDataTable("select e.exchangecode, e.exchangename, s.booktypecode from exchangemaster e left join (select distinct exchangecode, booktypecode from settlementmaster " +
                "where firmnumber = :firm) s on s.exchangecode = e.exchangecode order by 1, 3", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile CompanyForExchange_Booktype(string tcExchangecode, string tcBooktypecode, int tnFullstkcode, string tcDbfalias, int tnIndexorder, int tnDatasessionid, string tcMainstring, int tnAngleselection)
        {
            // Scrips with no exchange match any exchange. The search text matches code or name
            // anywhere, ignoring case. An index order of 1 sorts by name, and any other value
            // sorts by code.
            return ToZipFile(GetDataTable("select scripcode, scripname, isin from scripmaster where (exchangecode is null or exchangecode = :exch) and (scripcode ilike :m or scripname ilike :m) " +
                "order by case when :idx = 1 then scripname else scripcode end", Param(":exch", tcExchangecode ?? ""), Param(":m", "%" + tcMainstring + "%"), Param(":idx", tnIndexorder)));
        }

        /// <summary>Books the file's lines "client|scrip|B or S|quantity|rate" as trades.</summary>
        public string SaveManualTransEntry(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcManualEntryFile, string tcOperation, DateTime tdTransactiondate, string tcFilepath, string tcBooktype, int tnConvertqtystring, string tcMembercode, bool tlClienttoclient)
        {
            // Passing true also applies the finance lock, so a transaction date at or before the
            // firm's lockupto rejects every line.
            if (getCheckLockStatus("", tcExchangecode, tcBooktypecode, tnSettlement, "", tdTransactiondate, true) == 1)
                return "Settlement or date is locked: no trade saved";
            // A side of S, trimmed and in any case, negates the quantity: 'S' with 100 books -100.
            // Book returns the rows inserted, so a line with an unknown client adds 0 to the
            // total.
            int saved = ReadUpload(tcManualEntryFile).Sum(f => Book(tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, f[0], f[1],
                bllBeneficiaryDivAllocation.Num(f[3]) * (f[2].Trim().ToUpper() == "S" ? -1 : 1), bllBeneficiaryDivAllocation.Num(f[4])));
            return saved + " trade(s) saved";
        }

        /// <summary>A sale's quantity is negative; 0 when the client is unknown.</summary>
        internal int Book(string exch, string book, int settlement, DateTime date, string client, string scrip, decimal quantity, decimal rate)
        {
            // The insert selects from the client row, so an unknown client inserts nothing.
            // Brokerage is |quantity| × rate × percent / 100, rounded to 4 places: -100 at 50 with
            // 0.5% gives 25.
            return ExecuteNonQuery("insert into trades (firmnumber, financialyear, exchangecode, booktypecode, settlementno, tradedate, clientcode, branchcode, scripcode, quantity, rate, brokerage) " +
                "select c.firmnumber, :year, :exch, :book, :sett, :d, c.clientcode, c.branchcode, :scrip, :q, :rate, round(abs(:q) * :rate * coalesce(r.brokerage, 0) / 100, 4)" + ClientRate,
                Param(":year", User.FinancialYear), Param(":exch", exch ?? ""), Param(":book", book ?? ""), Param(":sett", settlement), Param(":d", date.Date), Param(":scrip", scrip.Trim()),
                Param(":q", quantity), Param(":rate", rate), Param(":firm", User.FirmNumber), Param(":client", client.Trim()));
        }

        /// <summary>1 when the settlement is locked, or (tlFinance) the date is within the firm's locked books.</summary>
        public int getCheckLockStatus(string tcFieldname, string tcExchange, string tcBooktypecode, int tnVallan, string tcDbfalias, DateTime tdFinancedate, bool tlFinance)
        {
            // The finance-date check only counts when tlFinance is true. A null exchange or book
            // type binds as empty and so matches no settlement.
            return Convert.ToInt32(ExecuteScalar("select case when exists (select 1 from settlementmaster where firmnumber = :firm and exchangecode = :exch and booktypecode = :book and settlementno = :sett and locked) " +
                "or (:fin and exists (select 1 from multicompany where firmnumber = :firm and :d <= lockupto)) then 1 else 0 end", Param(":firm", User.FirmNumber), Param(":exch", tcExchange ?? ""),
                Param(":book", tcBooktypecode ?? ""), Param(":sett", tnVallan), Param(":fin", tlFinance), Param(":d", tdFinancedate.Date)));
        }

        public clsZipFile getClientList(string tcMainstring, string tcOption)
        {
            // Search is passed on with the user's firm and an empty third argument.
            return new bllBeneficiaryDivAllocation(User).getSearchClientlist(User.FirmNumber, tcOption, "", tcMainstring);
        }

        /// <summary>The market rate with the client's normal brokerage % (of its code for the product, as fngetclientnetrate takes it) added for a buy, taken off for a sale.</summary>
        public string getClientNetRate(string tcExchcode, string tcExchangeoperation, string tcBooktypecode, int tnProductcode, string tcClientcode, string tcInternalclientcode, string tcScripcode, DateTime tdTransactiondate, string tcBuyselltype, double tnMarketrate, double tnStrikeprice, string tcInstrumenttype, double tnQuantity)
        {
            // The Replace swaps the join key, so the client's B-type charge code for the product,
            // when present, picks the rate row. Otherwise the normal brokerage code does. For
            // example, a sale at 100 with 0.5% gives 100 × (1 − 0.005) = 99.5. When no rate row
            // exists, the market rate comes back rounded.
            return Convert.ToString(ExecuteScalar("select round(:rate * (1 + :sign * coalesce(r.brokerage, 0) / 100), 4)" + ClientRate.Replace("c.brokeragecode", "coalesce((select chargecode from brokeragevariation " +
                "where firmnumber = :firm and clientcode = c.clientcode and chargetype = 'B' and productcode = :prod), c.brokeragecode)"), Param(":prod", tnProductcode), Param(":rate", (decimal)tnMarketrate),
                Param(":sign", (tcBuyselltype ?? "").Trim().ToUpper().StartsWith("S") ? -1 : 1), Param(":exch", tcExchcode ?? ""), Param(":firm", User.FirmNumber), Param(":client", tcClientcode ?? "")), CultureInfo.InvariantCulture);
        }
    }
}
