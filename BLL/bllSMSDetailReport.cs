/*
 * Reports the SMS charged to the firm's clients, filtered by date range, branch and client list,
 * either on screen as a zip file or as a printed file. getBranchCode and getclientlist feed the
 * filter pick lists.
 */
using System.Data;
using Model;

namespace BLL
{
    /// <summary>The SMS sent to clients (smscharge), by period, branch and client.</summary>
    public class bllSMSDetailReport : bllBase
    {
        public bllSMSDetailReport(modUser user) : base(user)
        {
        }

        public clsZipFile getBranchCode(string CalledFrom)
        {
            return ToZipFile(GetDataTable("select branchcode, branchname from branchmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getclientlist(int tnAngleselection, string tcMainstring)
        {
            return ToZipFile(ClientPickList(tnAngleselection, tcMainstring, ""));
        }

        /// <summary>SMS sent from FromDate to ToDate, of the branch (blank: all) and the clients in ClientFilter (comma-separated; blank: all).</summary>
        DataTable Details(modSMSDetailReportparam p)
        {
            // The left join keeps messages whose client is missing from clientmaster, but a branch
            // filter then drops them because c.branchcode is null. The message's own mobile number
            // wins over the client's. Spaces are stripped from the client list, so "A1, B2"
            // matches codes A1 and B2.
            return GetDataTable("select s.sentdate, s.clientcode, c.clientname, c.branchcode, coalesce(s.mobileno, c.mobileno) as mobileno, s.message, s.charge " +
                "from smscharge s left join clientmaster c on c.firmnumber = s.firmnumber and c.clientcode = s.clientcode where s.firmnumber = :firm and s.sentdate between :d1 and :d2 " +
                "and (:branch = '' or c.branchcode = :branch) and (:clients = '' or s.clientcode = any(string_to_array(:clients, ','))) order by s.sentdate, s.clientcode, s.smsid",
                Param(":firm", User.FirmNumber), Param(":d1", p.FromDate.Date), Param(":d2", p.ToDate.Date), Param(":branch", p.BranchCode ?? ""),
                Param(":clients", (p.ClientFilter ?? "").Replace(" ", "")));
        }

        public clsZipFile getSMSDetails(modSMSDetailReportparam vmodSMSDetailReportparam)
        {
            return ToZipFile(Details(vmodSMSDetailReportparam));
        }

        public clsZipFile DosSMSDetails(modSMSDetailReportparam vmodSMSDetailReportparam, out string p_OutputType)
        {
            // The output type chosen by PrintFile comes back through p_OutputType.
            return PrintFile(Details(vmodSMSDetailReportparam), vmodSMSDetailReportparam.FileName, vmodSMSDetailReportparam.FileType, "SMSDetails", null, out p_OutputType);
        }
    }
}
