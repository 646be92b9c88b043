/*
 * Maintains the bill, contract and delivery note prefixes a firm sets per exchange, book type,
 * group and settlement. NotesPrefixes feeds both the paged screen and the print file.
 * SetNotesPrefix adds, changes or deletes one row by user action. GetSettlementDetails fetches
 * settlements through bllService1 built for the same user. Reads and writes bind the user's firm,
 * or "" when there is no user.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllNotesPrefixMaster : bllBase
    {
        public bllNotesPrefixMaster(modUser user) : base(user)
        {
        }

        DataTable NotesPrefixes()
        {
            // Ordering by all four key columns keeps paging and printing in one stable sequence.
            return GetDataTable(@"select exchangecode, booktypecode, groupcode, settlementno, billprefix, contractprefix, deliveryprefix from notesprefixmaster
 where firmnumber = :firm order by exchangecode, booktypecode, groupcode, settlementno", Param(":firm", User?.FirmNumber ?? ""));
        }

        public clsZipFile GetNotesPrefix(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            // Buttons come from the option type with the Notes Prefix Master screen name, then the
            // rows load a page at a time.
            RoleButton = RoleButtons(tcOptionType, "Notes Prefix Master");
            return PagedLoad(NotesPrefixes(), RecordNum, AllRecords, out count);
        }

        /// <summary>The firm's settlements of the exchange and book type (settlement 0: all of them), as Service1's getSettlementmaster gives them.</summary>
        public clsZipFile GetSettlementDetails(string tcExchangecode, string tcBooktypecode, int tnSettlement)
        {
            string error = "";
            // Zeros, nulls, "" and DateTime.MinValue fill the settlement lookup's other filters;
            // only exchange, book type and settlement narrow it.
            clsZipFile result = new bllService1(User).getSettlementmaster(0, 0, "", null, null, null, null, null, tcExchangecode, tcBooktypecode, tnSettlement, DateTime.MinValue, ref error);
            // A non-empty error from the lookup becomes an exception carrying its text, so callers
            // never get a result alongside an error.
            if (error != "")
                throw new Exception(error);
            return result;
        }

        public string SetNotesPrefix(string exchange, string booktype, string groupcode, int settlement, string billprefix, string contprefix, string deliprefix, string UserAction)
        {
            // The label joins the four keys, e.g. "Notes prefix of NSE/N/A/101". Those keys locate
            // the row; an edit changes only the three prefixes.
            return SaveByAction("Notes prefix of " + string.Join("/", exchange, booktype, groupcode, settlement), UserAction,
                "insert into notesprefixmaster values (:firm, :exch, :book, :grp, :sett, :bill, :cont, :deli) on conflict do nothing",
                @"update notesprefixmaster set billprefix = :bill, contractprefix = :cont, deliveryprefix = :deli
 where firmnumber = :firm and exchangecode = :exch and booktypecode = :book and groupcode = :grp and settlementno = :sett",
                "delete from notesprefixmaster where firmnumber = :firm and exchangecode = :exch and booktypecode = :book and groupcode = :grp and settlementno = :sett",
                Param(":firm", User?.FirmNumber ?? ""), Param(":exch", exchange), Param(":book", booktype), Param(":grp", groupcode),
                Param(":sett", settlement), Param(":bill", billprefix), Param(":cont", contprefix), Param(":deli", deliprefix));
        }

        public clsZipFile getNotesDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            // Prints with file type 1 and discards the output type.
            return PrintFile(NotesPrefixes(), tcOutputFileName, 1, "notesprefix", null, out _, tcCompnayName, tnNoOfCopies);
        }
    }
}
