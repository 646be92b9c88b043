using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllEmailFaxAutomate : bllBase
    {
        public bllEmailFaxAutomate(modUser user) : base(user)
        {
        }

        /// <summary>Changes the client's listed report rows (when saveupdate) and adds the new reports, by mail; a delete ('D') drops all the client's rows.</summary>
        public string ClientEmailFaxSave(List<EmailFaxAutomateSC> loemailfaxupdate, List<EmailreportlookupSC> loemailfaxinsert, bool saveupdate, string clientcode, string UserAction)
        {
            if (UserActionOf(UserAction) == 'D')
                return ExecuteNonQuery("delete from emailfaxautomate where firmnumber = :firm and clientcode = :client", Param(":firm", User?.FirmNumber), Param(":client", clientcode)) +
                    " report(s) of client " + clientcode + " deleted";
            int changed = !saveupdate || loemailfaxupdate == null ? 0 : loemailfaxupdate.Sum(r => ExecuteNonQuery(
                "update emailfaxautomate set byemail = :mail, byfax = :fax where firmnumber = :firm and clientcode = :client and reportcode = :rep",
                Param(":firm", User?.FirmNumber), Param(":client", clientcode), Param(":rep", r.ReportCode), Param(":mail", r.ByEmail), Param(":fax", r.ByFax)));
            int added = (loemailfaxinsert ?? new List<EmailreportlookupSC>()).Sum(r => ExecuteNonQuery(
                "insert into emailfaxautomate (firmnumber, clientcode, reportcode, reportname) values (:firm, :client, :rep, :name) on conflict do nothing",
                Param(":firm", User?.FirmNumber), Param(":client", clientcode), Param(":rep", r.ReportCode), Param(":name", r.ReportName)));
            return string.Format("{0} report(s) changed, {1} added for client {2}", changed, added, clientcode);
        }

        /// <summary>The buttons to disable: those of View, Add, Edit and Delete that the user has no right to.</summary>
        public string[] getEmailButtonEnDe(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Email Fax Automate");
            return new[] { "View", "Add", "Edit", "Delete" }.Except(RoleButton).ToArray();
        }

        public clsZipFile getEmailFaxAutomate(string tcMainstringClient)
        {
            return ToZipFile(GetDataTable("select clientcode, clientname, email from clientmaster where firmnumber = :firm and (clientcode ilike :s or clientname ilike :s) order by 1",
                Param(":firm", User?.FirmNumber), Param(":s", "%" + tcMainstringClient + "%")));
        }

        /// <summary>
        /// The report rows of the client tcMainstring, or, without one, of the selection: all clients (chkEntAcc 1), a code range (redAlpha 1),
        /// a name range (redRange 1) or the comma-separated codes of UDSstr (redUds 1), by name when chkAlphaSel is 1. With DosReport, their print file (tnFileType 2 XML, else CSV)
        /// with the firm name line and copies.
        /// </summary>
        public clsZipFile getEmailFaxAutomateGrid(string tcMainstring, bool DosReport, string tcfilename, string ctxtAlphaSelFrom, string ctxtAlphaSelTo, string ctxtCompNamFrom, string ctxtCompNamTo, string UDSstr, int tncopies, int tnFileType, int redAlpha, int redRange, int redUds, int chkEntAcc, int chkAlphaSel, string tcFirmname, out string p_OutputType)
        {
            var rows = GetDataTable("select e.clientcode, c.clientname, e.reportcode, e.reportname, e.byemail, e.byfax from emailfaxautomate e join clientmaster c using (firmnumber, clientcode) " +
                "where e.firmnumber = :firm and (case when :one <> '' then e.clientcode = :one when :all = 1 then true when :alpha = 1 then e.clientcode between :cfrom and :cto " +
                "when :range = 1 then c.clientname between :nfrom and :nto else :uds = 1 and e.clientcode = any(:codes) end) order by " + (chkAlphaSel == 1 ? "2, 1, 3" : "1, 3"),
                Param(":firm", User?.FirmNumber), Param(":one", tcMainstring ?? ""), Param(":all", chkEntAcc), Param(":alpha", redAlpha), Param(":cfrom", ctxtAlphaSelFrom ?? ""),
                Param(":cto", ctxtAlphaSelTo ?? ""), Param(":range", redRange), Param(":nfrom", ctxtCompNamFrom ?? ""), Param(":nto", ctxtCompNamTo ?? ""), Param(":uds", redUds),
                Param(":codes", (UDSstr ?? "").Split(',').Select(c => c.Trim()).ToArray()));
            p_OutputType = "";
            return DosReport ? PrintFile(rows, tcfilename, tnFileType, "EmailFaxAutomate", "Client,Name,Report,Report Name,Email,Fax", out p_OutputType, tcFirmname, tncopies)
                : ToZipFile(rows);
        }
    }
}
