/*
 * Builds the firm's e-mail log register from one query and hands it out either as a zipped table
 * or as a print file of the requested type. Both public methods run Register with the same
 * parameter object.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllEmailLogReg : bllBase
    {
        public bllEmailLogReg(modUser user) : base(user)
        {
        }

        /// <summary>The firm's mails logged between the dates, per client whose e-mail they went to, by branch and client filters (comma lists, '' all).</summary>
        DataTable Register(modSMSDetailReportparam p)
        {
            // Mails are matched to clients by case-insensitive address, so a mail to an address no
            // client holds is left out. Adding a day to :t takes in all of ToDate. Spaces are
            // stripped from the lists, so "B1, B2" matches B1 and B2.
            return GetDataTable(@"select c.clientcode, c.clientname, c.branchcode, e.reportcode, e.toaddress, e.subject, e.attachmentpath, e.sendstatus, e.sentat
from emaillog e join clientmaster c on c.firmnumber = e.firmnumber and lower(c.email) = lower(e.toaddress)
where e.firmnumber = :firm and e.sentat >= :f and e.sentat < :t + interval '1 day'
and (:br = '' or c.branchcode = any(string_to_array(:br, ','))) and (:cl = '' or c.clientcode = any(string_to_array(:cl, ',')))
order by c.clientcode, e.sentat",
                Param(":firm", User.FirmNumber), Param(":f", p.FromDate.Date), Param(":t", p.ToDate.Date),
                Param(":br", (p.BranchCode ?? "").Replace(" ", "")), Param(":cl", (p.ClientFilter ?? "").Replace(" ", "")));
        }

        public clsZipFile getEmailregister(modSMSDetailReportparam vmodSMSDetailReportparam)
        {
            return ToZipFile(Register(vmodSMSDetailReportparam));
        }

        public clsZipFile dosEmailLogReg(modSMSDetailReportparam vmodSMSDetailReportparam, out string p_opType)
        {
            return PrintFile(Register(vmodSMSDetailReportparam), vmodSMSDetailReportparam.FileName, vmodSMSDetailReportparam.FileType, "EmailLogRegister", "", out p_opType);
        }
    }
}
