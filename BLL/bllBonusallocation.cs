/*
 * Handles bonus, fund-unit and demerger allotments. The preview methods compute each holder's
 * entitlement from holdings, and the save methods book uploaded client|...|quantity lines as
 * trades. Holdings come from bllBeneficiaryDivAllocation.Holders through the local Holders
 * wrapper, which adds extra columns, joins and binds. Bookings go line by line through
 * BllManualTransEntryMTC.Book, and the save methods report the sum of its returns. A non-blank
 * transaction book type replaces the book type in every booking.
 */
using System;
using System.Collections.Generic;
using System.Data;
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

        DataTable Holders(List<BonusallocationSC> clients, string scrip, DateTime upto, bool onlyPoa, string columns, string join, params OracleParameter[] more)
        {
            // Client codes are joined with commas, and a null list becomes an empty code list.
            return new bllBeneficiaryDivAllocation(User).Holders(string.Join(",", (clients ?? new List<BonusallocationSC>()).Select(m => m.ClientCode)), scrip, upto, false, onlyPoa, columns, join, more);
        }

        /// <summary>Books the file's lines "client|[scrip|]quantity", whole units when wholeOnly.</summary>
        int BookFile(string file, string exch, string book, int settlement, DateTime date, string scrip, decimal rate, bool wholeOnly)
        {
            var trades = new BllManualTransEntryMTC(User);
            // The quantity is always the last field, and the scrip is the second field only when a
            // line has three or more fields. So C1|50 books the given scrip, while C1|X|50 books
            // scrip X.
            return ReadUpload(file).Sum(f => trades.Book(exch, book, settlement, date, f[0], f.Length > 2 ? f[1] : scrip, Num(f.Last(), wholeOnly), rate));
        }

        static string Book(string book, string tranBook)
        {
            // A blank or null tranBook falls back to book.
            return string.IsNullOrWhiteSpace(tranBook) ? book : tranBook;
        }

        static decimal Num(string text, bool wholeOnly)
        {
            // With wholeOnly, the parsed value is floored, so 12.7 becomes 12 and -2.5 becomes -3.
            return wholeOnly ? Math.Floor(bllBeneficiaryDivAllocation.Num(text)) : bllBeneficiaryDivAllocation.Num(text);
        }

        public clsZipFile GetMasterdetforBonus()
        {
            // Lists every scrip, with no firm filter.
            return ToZipFile(GetDataTable("select scripcode, scripname, isin from scripmaster order by 1"));
        }

        public string checkisincode(string tcisincode, string tcClientcode, string tcScripcode)
        {
            // Looks for another scrip that already holds the ISIN. An empty result means no clash;
            // otherwise only the first such scrip is named.
            object other = ExecuteScalar("select scripcode from scripmaster where isin = :isin and scripcode <> :scrip", Param(":isin", tcisincode ?? ""), Param(":scrip", tcScripcode ?? ""));
            return other == null ? "" : "ISIN " + tcisincode + " is scrip " + other + "'s";
        }

        /// <summary>Books the file's lines "client|quantity" in the new scrip (made when new); loListout the file's rows.</summary>
        public string genBonusallocatesaved(string tcXmlfile, string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcScripcode, string tcTranBooktypecode, DateTime tdTransactiondate, DateTime tdDematdate, string tcNewScripcode, string tcNewScripname, string tcNewIsincode, string strOption, Double tnBonusRate, bool tblAllocatebyqty, bool tlPOAstock, bool tlOnlyPOA, string tcPOABooktypecode, DateTime tdEntrydate, int tnStartratio, int tnEndratio, int tnAvoidfraction, int tnOpenSettlement, DateTime tdPOADate, int tnFundedstock, string tcFundedstockExch, string tcFundedstockBooktype, int tnFundedstockVallan, out clsZipFile loListout)
        {
            // A blank new scrip code books the bonus into the existing scrip.
            string scrip = string.IsNullOrWhiteSpace(tcNewScripcode) ? tcScripcode : tcNewScripcode;
            string book = Book(tcBooktypecode, tcTranBooktypecode);
            // A new scrip takes its code as its name when no name is given. Because of on conflict
            // do nothing, an existing scrip is left unchanged and a rerun does not fail.
            ExecuteNonQuery("insert into scripmaster (scripcode, scripname, isin, exchangecode) values (:scrip, coalesce(nullif(:name, ''), :scrip), nullif(:isin, ''), :exch) on conflict do nothing",
                Param(":scrip", scrip), Param(":name", tcNewScripname ?? ""), Param(":isin", tcNewIsincode ?? ""), Param(":exch", tcExchcode));
            // The bonus rate becomes the trade rate, and avoid-fraction 1 floors the quantities.
            int saved = BookFile(tcXmlfile, tcExchcode, book, tnSettlement, tdTransactiondate, scrip, (decimal)tnBonusRate, tnAvoidfraction == 1);
            // The upload lines themselves, zipped, are returned as loListout.
            loListout = ToZipFile(ReadUpload(tcXmlfile));
            return saved + " bonus allotment(s) saved";
        }

        public clsZipFile getBonusallcdet(List<BonusallocationSC> mList, string tcExchange, string tcBooktypecode, int tnSettlement, string tcscripcode, int tnStartratio, int tnEndration, DateTime tdUptodt, int tnAvoidfraction, string strOption, bool tlAllocatebyqty, bool tlPoastock, int tnPoolaccount, DateTime tdStartdate, DateTime tdEnddate, List<ScripDataSC> mScriplist, bool tbOnlyPOA, int tnAngleselection, bool tlOnlyPool, bool tlRightsOption, string tcRightsFilename, int tnIncludeT1os)
        {
            // The bonus quantity is the net holding times a over b, floored when avoiding
            // fractions and otherwise rounded to four places. For example, 20 held with ratios 1
            // and 2 gives 10.
            return ToZipFile(Holders(mList, tcscripcode, tdUptodt, tbOnlyPOA, ", case when :avoid = 1 then floor(p.netqty * :a / :b) else round(p.netqty * :a / :b, 4) end as bonusqty", "",
                Param(":avoid", tnAvoidfraction), Param(":a", tnStartratio), Param(":b", tnEndration)));
        }

        /// <summary>The units the fund credited (the lines' last fields) shared by holding.</summary>
        public clsZipFile getLiquidbees(string tcXmlfilename, string tcExchange, string tcBooktypecode, int tnSettlement, string tcScripcode, DateTime tdUptodt)
        {
            // Each holder gets floor(units × own holding / total holding), where the total is over
            // all rows returned and the units are the sum of every line's last field. For example,
            // 100 units over holdings of 30 and 70 give 30 and 70. Flooring can leave some units
            // unallotted.
            return ToZipFile(Holders(null, tcScripcode, tdUptodt, false, ", floor(:units * p.netqty / sum(p.netqty) over ()) as allotted", "",
                Param(":units", ReadUpload(tcXmlfilename).Sum(f => Num(f.Last(), false)))));
        }

        public string saveLiquidbees(string tcXmlfile, string tcExchcode, string tcBooktypecode, int tnSettlement, DateTime tdUpdate, string tcScripcode, string tcTranBooktypecode, string tcOption)
        {
            // Books at rate 0, in whole units only.
            return BookFile(tcXmlfile, tcExchcode, Book(tcBooktypecode, tcTranBooktypecode), tnSettlement, tdUpdate, tcScripcode, 0, true) + " allotment(s) saved";
        }

        public clsZipFile getScripDemerger(List<BonusallocationSC> mList, string tcScripcode, string tcExchange, string tcBooktypecode, int tnSettlement, DateTime tdUptodt, bool tlMaincompanyclosure, bool tlPoastock, bool tlOnlyPOA)
        {
            // For each demerger row of the scrip, the new quantity is the holding times the ratio,
            // floored. A scrip with several demerger rows gives one row for each.
            return ToZipFile(Holders(mList, tcScripcode, tdUptodt, tlOnlyPOA, ", m.newscripcode, floor(p.netqty * m.ratio) as newqty", " join scripdemerger m on m.scripcode = p.scripcode"));
        }

        /// <summary>Books the file's lines "client|new scrip|quantity"; tnMaincompanyclose 1 closes the main scrip's holdings.</summary>
        public string getScripDemergerSave(DateTime tdUpdate, string tcExchcode, string tcBooktypecode, string tcTranBooktypecode, int tnSettlement, string tcScripcode, string tcXmlfile, int tnMaincompanyclose, string tcPOABooktypecode, bool tlPoastock, DateTime tdEntrydate, bool tlOnlyPoastock, int tnOpensettlement, DateTime tdPOADate, int tnAvoidfraction)
        {
            string book = Book(tcBooktypecode, tcTranBooktypecode);
            // Closing first books, at rate 0, a negative trade of each holder's full quantity in
            // the main scrip, before the allotments are booked. The first column is taken as the
            // client code.
            if (tnMaincompanyclose == 1)
                foreach (DataRow r in Holders(null, tcScripcode, tdUpdate, false, "", "").Rows)
                    new BllManualTransEntryMTC(User).Book(tcExchcode, book, tnSettlement, tdUpdate, (string)r[0], tcScripcode, -(decimal)r["quantity"], 0);
            // Returns the number of allotments booked from the file, with their scrip taken from
            // each line when it has three fields.
            return BookFile(tcXmlfile, tcExchcode, book, tnSettlement, tdUpdate, tcScripcode, 0, tnAvoidfraction == 1) + " demerger allotment(s) saved";
        }
    }
}
