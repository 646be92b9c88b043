/*
 * Keeps each firm's depository slip books (book type, book number, first and last slip, client) in
 * slipbookmaster. The class adds, edits or deletes one book at a time, lists the firm's books
 * together with the user's screen rights, and builds a print file filtered by depository and book
 * type. All three methods filter on the user's firm, and the two readers share one column list.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllSlipBookMaster : bllBase
    {
        /// <summary>
        /// This is shared by getslipbook and GetDosSlipMaster. It ends inside the where clause, so
        /// callers append "and …" or "order by", and every call must bind :firm.
        /// </summary>
        const string Columns = "select depository, booktype, bookno, slipfrom, slipto, clientcode from slipbookmaster where firmnumber = :firm";

        public bllSlipBookMaster(modUser user) : base(user)
        {
        }

        public string ExProcSlipBookMast(slipbookdetailsParam vGetProcSlipBookExeParm, string UserAction)
        {
            slipbookdetailsParam b = vGetProcSlipBookExeParm;
            char action = UserActionOf(UserAction);
            string what = "Slip book " + b.Depository + " " + b.BookNo;
            // The range is checked only for add ('A') and edit ('E'); a delete goes through
            // whatever the slip numbers are. For example, SlipFrom 100 with SlipTo 50 returns the
            // message and writes nothing.
            if ((action == 'A' || action == 'E') && b.SlipTo < b.SlipFrom)
                return what + ": the last slip comes before the first";
            // The insert ignores a conflicting row, so adding a book that already exists does not
            // overwrite it. Edit and delete match on firm, depository and book number only.
            return SaveByAction(what, UserAction,
                "insert into slipbookmaster (firmnumber, depository, booktype, bookno, slipfrom, slipto, clientcode) values (:firm, :dep, :type, :book, :sfrom, :sto, :client) on conflict do nothing",
                "update slipbookmaster set booktype = :type, slipfrom = :sfrom, slipto = :sto, clientcode = :client where firmnumber = :firm and depository = :dep and bookno = :book",
                "delete from slipbookmaster where firmnumber = :firm and depository = :dep and bookno = :book",
                Param(":firm", User?.FirmNumber), Param(":dep", b.Depository), Param(":type", b.BookType), Param(":book", b.BookNo),
                Param(":sfrom", b.SlipFrom), Param(":sto", b.SlipTo), Param(":client", b.ClientCode));
        }

        /// <summary>Print file of the slip books of the depository (all when nchkentDepo is 1) and book type (all when nchkentSliptype is 1).
        /// tnFileType 2 writes XML, else CSV; p_OutputType says which.</summary>
        public clsZipFile GetDosSlipMaster(string ccboDepository, string ccboDepositoryBooktype, string tcfilename, int tncopies, int tnFileType, int nchkentDepo, int nchkentSliptype, string tcFirmname, out string p_OutputType)
        {
            // A flag of 1 makes its test true and drops that filter. For example, nchkentDepo 1
            // lists every depository, while 0 with "X" lists only X.
            DataTable rows = GetDataTable(Columns + " and (:alldep = 1 or depository = :dep) and (:alltype = 1 or booktype = :type) order by depository, bookno",
                Param(":firm", User?.FirmNumber), Param(":alldep", nchkentDepo), Param(":dep", ccboDepository), Param(":alltype", nchkentSliptype), Param(":type", ccboDepositoryBooktype));
            // The header names follow the order of Columns; keep the two in step.
            return PrintFile(rows, tcfilename, tnFileType, "SlipBookMaster", "Depository,Book Type,Book No,Slip From,Slip To,Client", out p_OutputType, tcFirmname, tncopies);
        }

        public clsZipFile getslipbook(out string[] RoleButton)
        {
            // RoleButton is set before the query runs.
            RoleButton = RoleButtons("Slip Book Master");
            return ToZipFile(GetDataTable(Columns + " order by depository, bookno", Param(":firm", User?.FirmNumber)));
        }
    }
}
