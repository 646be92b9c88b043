/*
 * Reads, for the user's firm, the clients opened in a date range, and the firm's name with the
 * text of its account opening letter.
 */
using System;
using Model;

namespace BLL
{
    public class bllAccountOpeningLetter : bllBase
    {
        public bllAccountOpeningLetter(modUser user) : base(user)
        {
        }

        /// <summary>The clients opened (clientmaster.createddate) between the dates.</summary>
        public clsZipFile GetClientListTable(DateTime StartDate, DateTime EndDate)
        {
            // Both bounds are cut to midnight, and between includes both of them.
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode, email, createddate from clientmaster where firmnumber = :firm and createddate between :from and :to order by createddate, clientcode",
                Param(":firm", User?.FirmNumber), Param(":from", StartDate.Date), Param(":to", EndDate.Date)));
        }

        /// <summary>The firm's name and the text of its account opening letter.</summary>
        public clsZipFile getDocument()
        {
            // The inner join gives no row when the firm lacks either a multicompany row or an
            // accountletter row.
            return ToZipFile(GetDataTable("select m.firmname, l.document from multicompany m join accountletter l on l.firmnumber = m.firmnumber where m.firmnumber = :firm",
                Param(":firm", User?.FirmNumber)));
        }
    }
}
