/*
 * Keeps the firm's cheque books, each being a bank's run of cheque numbers. It lists them in
 * pages, searches the firm's banks, prints a file and exports the whole list. The listing, the
 * print and the export all read the same Books query.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllChequeBookMaster : bllBase
    {
        public bllChequeBookMaster(modUser user) : base(user)
        {
        }

        DataTable Books()
        {
            // The left join keeps books whose bank code has no bankmaster row, with a null bank
            // name. Rows are ordered by bank code, then by first cheque number.
            return GetDataTable("select c.bankcode, b.bankname, c.fromchequeno, c.tochequeno from chequebook c left join bankmaster b on b.firmnumber = c.firmnumber " +
                "and b.bankcode = c.bankcode where c.firmnumber = :firm order by 1, 3", Param(":firm", User?.FirmNumber));
        }

        /// <summary>Saves the book a bank's cheques from FromChequeNo to ToChequeNo make, by UserAction.</summary>
        public string GetChqBookDetails(GetChequeBookMaster param, string UserAction)
        {
            // A book is keyed by firm, bank and first cheque number, and an edit changes only the
            // last number. Moving the start of a book takes a delete and a new add.
            return SaveByAction("Cheque book", UserAction, "insert into chequebook values (:firm, :bank, :fromno, :tono) on conflict do nothing",
                "update chequebook set tochequeno = :tono where firmnumber = :firm and bankcode = :bank and fromchequeno = :fromno",
                "delete from chequebook where firmnumber = :firm and bankcode = :bank and fromchequeno = :fromno",
                Param(":firm", User?.FirmNumber), Param(":bank", param.BankCode), Param(":fromno", param.FromChequeNo), Param(":tono", param.ToChequeNo));
        }

        public clsZipFile GetbllChqBookLoad(int? RecordNum, bool AllRecords, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Cheque Book Master");
            // Paging is done on the full table Books returns, and count receives the total from
            // PagedLoad.
            return PagedLoad(Books(), RecordNum, AllRecords, out count);
        }

        /// <summary>The firm's banks whose code or name holds str2.</summary>
        public clsZipFile getBankListSearch(string str2)
        {
            // The text is matched case-insensitively anywhere in "code name"; coalesce keeps banks
            // with no name searchable by code. For example "hd" matches code HDFC. Any % or _ in
            // str2 acts as a wildcard.
            return ToZipFile(GetDataTable("select bankcode, bankname from bankmaster where firmnumber = :firm and bankcode || ' ' || coalesce(bankname, '') ilike '%' || :s || '%' order by 1",
                Param(":firm", User?.FirmNumber), Param(":s", str2 ?? "")));
        }

        public clsZipFile getBankName()
        {
            // An empty search becomes '%%', which matches every bank of the firm.
            return getBankListSearch("");
        }

        public clsZipFile getChequeDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            // The header names follow the order of the columns Books returns.
            return PrintFile(Books(), tcOutputFileName, 1, "chequebook", "Bank,Bank Name,From Cheque,To Cheque", out _, tcCompnayName, tnNoOfCopies);
        }

        public clsZipFile getWholeChequeBookbll(string tcOptionType)
        {
            // Returns the whole list, unpaged.
            return ToZipFile(Books());
        }
    }
}
