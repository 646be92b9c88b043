using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllBonusallocation : bllBase
    {
        public bllBonusallocation(modUser user) : base(user)
        {
        }

        /// <summary>Holders of the scrip up to the date (the listed clients only when any; POA holders only when onlyPoa), with the columns and join given.</summary>
        DataTable Holders(List<BonusallocationSC> clients, string scrip, DateTime upto, bool onlyPoa, string columns, string join, params OracleParameter[] more)
        {
            return GetDataTable(HoldingsSql + "select p.clientcode, c.clientname, p.netqty as quantity" + columns + " from pos p join clientmaster c on c.firmnumber = p.firmnumber and c.clientcode = p.clientcode" +
                join + " where p.firmnumber = :firm and p.scripcode = :scrip and p.netqty > 0 and (not :poa or exists (select 1 from clientdpaccount d where d.firmnumber = p.firmnumber " +
                "and d.clientcode = p.clientcode and d.poavalidupto >= :asof)) order by 1", new[] { Param(":asof", upto.Date), Param(":firms", User.FirmNumber), Param(":exchanges", ""),
                Param(":clients", string.Join(",", (clients ?? new List<BonusallocationSC>()).Select(m => m.ClientCode))), Param(":firm", User.FirmNumber), Param(":scrip", scrip ?? ""), Param(":poa", onlyPoa) }
                .Concat(more).ToArray());
        }

        /// <summary>Books the file's lines "client|[scrip|]quantity" (quantity floored when wholeOnly) at rate; the scrip defaults to scrip.</summary>
        int BookFile(string file, string exch, string book, int settlement, DateTime date, string scrip, decimal rate, bool wholeOnly)
        {
            var trades = new BllManualTransEntryMTC(User);
            return ReadUpload(file).Sum(f => trades.Book(exch, book, settlement, date, f[0], f.Length > 2 ? f[1] : scrip, wholeOnly ? Math.Floor(Num(f.Last())) : Num(f.Last()), rate));
        }

        static decimal Num(string text)
        {
            return decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        public clsZipFile GetMasterdetforBonus()
        {
            return ToZipFile(GetDataTable("select scripcode, scripname, isin from scripmaster order by 1"));
        }

        /// <summary>"" when the ISIN is free or the scrip's own, else the scrip that has it.</summary>
        public string checkisincode(string tcisincode, string tcClientcode, string tcScripcode)
        {
            object other = ExecuteScalar("select scripcode from scripmaster where isin = :isin and scripcode <> :scrip", Param(":isin", tcisincode ?? ""), Param(":scrip", tcScripcode ?? ""));
            return other == null ? "" : "ISIN " + tcisincode + " is scrip " + other + "'s";
        }

        /// <summary>Books the file's bonus lines "client|quantity" in the new scrip (made when new) at tnBonusRate; loListout the trades booked.</summary>
        public string genBonusallocatesaved(string tcXmlfile, string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcScripcode, string tcTranBooktypecode, DateTime tdTransactiondate, DateTime tdDematdate, string tcNewScripcode, string tcNewScripname, string tcNewIsincode, string strOption, Double tnBonusRate, bool tblAllocatebyqty, bool tlPOAstock, bool tlOnlyPOA, string tcPOABooktypecode, DateTime tdEntrydate, int tnStartratio, int tnEndratio, int tnAvoidfraction, int tnOpenSettlement, DateTime tdPOADate, int tnFundedstock, string tcFundedstockExch, string tcFundedstockBooktype, int tnFundedstockVallan, out clsZipFile loListout)
        {
            string scrip = string.IsNullOrWhiteSpace(tcNewScripcode) ? tcScripcode : tcNewScripcode;
            string book = string.IsNullOrWhiteSpace(tcTranBooktypecode) ? tcBooktypecode : tcTranBooktypecode;
            ExecuteNonQuery("insert into scripmaster (scripcode, scripname, isin, exchangecode) values (:scrip, coalesce(nullif(:name, ''), :scrip), nullif(:isin, ''), :exch) on conflict do nothing",
                Param(":scrip", scrip), Param(":name", tcNewScripname ?? ""), Param(":isin", tcNewIsincode ?? ""), Param(":exch", tcExchcode));
            int saved = BookFile(tcXmlfile, tcExchcode, book, tnSettlement, tdTransactiondate, scrip, (decimal)tnBonusRate, tnAvoidfraction == 1);
            loListout = ToZipFile(GetDataTable("select clientcode, scripcode, quantity, rate from trades where firmnumber = :firm and exchangecode = :exch and booktypecode = :book " +
                "and settlementno = :sett and tradedate = :d and scripcode = :scrip order by tradeid", Param(":firm", User.FirmNumber), Param(":exch", tcExchcode), Param(":book", book),
                Param(":sett", tnSettlement), Param(":d", tdTransactiondate.Date), Param(":scrip", scrip)));
            return saved + " bonus allotment(s) saved";
        }

        /// <summary>Each holder's bonus: the holding × tnStartratio / tnEndration, fractions dropped when tnAvoidfraction is 1.</summary>
        public clsZipFile getBonusallcdet(List<BonusallocationSC> mList, string tcExchange, string tcBooktypecode, int tnSettlement, string tcscripcode, int tnStartratio, int tnEndration, DateTime tdUptodt, int tnAvoidfraction, string strOption, bool tlAllocatebyqty, bool tlPoastock, int tnPoolaccount, DateTime tdStartdate, DateTime tdEnddate, List<ScripDataSC> mScriplist, bool tbOnlyPOA, int tnAngleselection, bool tlOnlyPool, bool tlRightsOption, string tcRightsFilename, int tnIncludeT1os)
        {
            return ToZipFile(Holders(mList, tcscripcode, tdUptodt, tbOnlyPOA, ", case when :avoid = 1 then floor(p.netqty * :a / :b) else round(p.netqty * :a / :b, 4) end as bonusqty", "",
                Param(":avoid", tnAvoidfraction), Param(":a", tnStartratio), Param(":b", tnEndration)));
        }

        /// <summary>The units the fund credited (the last field of the file's lines, summed) shared among the holders by their holding, whole units.</summary>
        public clsZipFile getLiquidbees(string tcXmlfilename, string tcExchange, string tcBooktypecode, int tnSettlement, string tcScripcode, DateTime tdUptodt)
        {
            return ToZipFile(Holders(null, tcScripcode, tdUptodt, false, ", floor(:units * p.netqty / sum(p.netqty) over ()) as allotted", "",
                Param(":units", ReadUpload(tcXmlfilename).Sum(f => Num(f.Last())))));
        }

        /// <summary>Books the file's lines "client|units" in the scrip, free of cost.</summary>
        public string saveLiquidbees(string tcXmlfile, string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcScripcode, string tcTranBooktypecode, string tcOption)
        {
            return BookFile(tcXmlfile, tcExchcode, string.IsNullOrWhiteSpace(tcTranBooktypecode) ? tcBooktypecode : tcTranBooktypecode, tnSettlement, tdUpdate, tcScripcode, 0, true) + " allotment(s) saved";
        }

        /// <summary>Holders of the main scrip with each resulting scrip's shares due (scripdemerger's ratio), whole shares.</summary>
        public clsZipFile getScripDemerger(List<BonusallocationSC> mList, string tcScripcode, string tcExchange, string tcBooktypecode, int tnSettlement, DateTime tdUptodt, bool tlMaincompanyclosure, bool tlPoastock, bool tlOnlyPOA)
        {
            return ToZipFile(Holders(mList, tcScripcode, tdUptodt, tlOnlyPOA, ", m.newscripcode, floor(p.netqty * m.ratio) as newqty", " join scripdemerger m on m.scripcode = p.scripcode"));
        }

        /// <summary>Books the file's lines "client|new scrip|quantity" free of cost; with tnMaincompanyclose 1 the clients' main-scrip holdings are closed.</summary>
        public string getScripDemergerSave(DateTime tdUpdate, string tcExchcode, string tcBooktypecode, string tcTranBooktypecode, int tnSettlement, string tcScripcode, string tcXmlfile, int tnMaincompanyclose, string tcPOABooktypecode, bool tlPoastock, DateTime tdEntrydate, bool tlOnlyPoastock, int tnOpensettlement, DateTime tdPOADate, int tnAvoidfraction)
        {
            string book = string.IsNullOrWhiteSpace(tcTranBooktypecode) ? tcBooktypecode : tcTranBooktypecode;
            if (tnMaincompanyclose == 1)
                ExecuteNonQuery("insert into trades (firmnumber, financialyear, exchangecode, booktypecode, settlementno, tradedate, clientcode, scripcode, quantity, rate) select firmnumber, :year, :exch, :book, " +
                    ":sett, :d, clientcode, scripcode, -sum(quantity), 0 from trades where firmnumber = :firm and scripcode = :scrip and tradedate <= :d and clientcode = any(string_to_array(:clients, ',')) " +
                    "group by firmnumber, clientcode, scripcode having sum(quantity) <> 0", Param(":year", User.FinancialYear), Param(":exch", tcExchcode), Param(":book", book), Param(":sett", tnSettlement),
                    Param(":d", tdUpdate.Date), Param(":firm", User.FirmNumber), Param(":scrip", tcScripcode), Param(":clients", string.Join(",", ReadUpload(tcXmlfile).Select(f => f[0].Trim()))));
            return BookFile(tcXmlfile, tcExchcode, book, tnSettlement, tdUpdate, tcScripcode, 0, tnAvoidfraction == 1) + " demerger allotment(s) saved";
        }
    }
}
