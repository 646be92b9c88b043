/*
 * Maintains NBFC POA slip books for the current firm's clients. It adds, changes or deletes a book
 * through SaveByAction, searches clients by code or name, and lists all books with the user's role
 * buttons for the master form.
 */
using Model;

namespace BLL
{
    public class bllNBFCPoaClientSlipBMast : bllBase
    {
        public bllNBFCPoaClientSlipBMast(modUser user) : base(user)
        {
        }

        public string ExProcNbfcpoaSlipMast(getNBFCpoaslipParam vGetProcsNbfcpoaParam, string UserAction)
        {
            var o = vGetProcsNbfcpoaParam;
            // One parameter set serves all three statements, and SaveByAction picks one by
            // UserAction. Adding an existing book inserts nothing, because of on conflict do
            // nothing.
            return SaveByAction("Slip book " + o.BookNo + " of client " + o.ClientCode, UserAction,
                "insert into nbfcpoaslipbook values (:firm, :client, :book, :from, :to) on conflict do nothing",
                "update nbfcpoaslipbook set fromslip = :from, toslip = :to where firmnumber = :firm and clientcode = :client and bookno = :book",
                "delete from nbfcpoaslipbook where firmnumber = :firm and clientcode = :client and bookno = :book",
                Param(":firm", User?.FirmNumber), Param(":client", o.ClientCode), Param(":book", o.BookNo), Param(":from", o.FromSlip), Param(":to", o.ToSlip));
        }

        /// <summary>The firm's clients whose code or name holds tcMainstring.</summary>
        public clsZipFile getClientMaster(string tcMainstring)
        {
            // Code and name are joined with a space, so a term can match either. A null term gives
            // "%%", which matches every client.
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode from clientmaster where firmnumber = :firm and clientcode || ' ' || clientname ilike :s order by 1",
                Param(":firm", User?.FirmNumber), Param(":s", "%" + tcMainstring + "%")));
        }

        public clsZipFile getNBFCPoaClientSlipBookMaster(out string[] RoleButton)
        {
            RoleButton = RoleButtons("NBFC POA Client Slip Book Master");
            // The left join keeps books whose client has no master row, with a null name.
            return ToZipFile(GetDataTable("select s.clientcode, c.clientname, s.bookno, s.fromslip, s.toslip, s.issuedate from nbfcpoaslipbook s " +
                "left join clientmaster c using (firmnumber, clientcode) where s.firmnumber = :firm order by 1, 3", Param(":firm", User?.FirmNumber)));
        }
    }
}
