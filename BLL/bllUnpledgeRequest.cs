using System;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Unpledge requests (dpinstruction kind 'U') against the pledged stock (pledgestock), and the depository's responses.</summary>
    public class bllUnpledgeRequest : bllBase
    {
        public bllUnpledgeRequest(modUser user) : base(user)
        {
        }

        /// <summary>The requests of kind tcoption (P or U; U when empty) that await the depository's response.</summary>
        public clsZipFile GetPledgeDetails(string tcoption)
        {
            return ToZipFile(GetDataTable("select instructionid, clientcode, scripcode, pledgecode, quantity, requestdate, status from dpinstruction " +
                "where firmnumber = :firm and kind = :kind and responseref is null and status = 'R' order by instructionid",
                Param(":firm", User?.FirmNumber), Param(":kind", string.IsNullOrWhiteSpace(tcoption) ? "U" : tcoption.Trim().Substring(0, 1).ToUpper())));
        }

        /// <summary>Lines "instructionid|reference|status" (A accepted, J rejected): the depository's response to each request.</summary>
        public string SavePledgeResponce(string fileName)
        {
            int rows = ReadUpload(fileName).Sum(f => ExecuteNonQuery("update dpinstruction set responseref = :ref, status = :st where firmnumber = :firm and instructionid = :id",
                Param(":ref", f[1]), Param(":st", f.Length > 2 && f[2].Trim() != "" ? f[2].Trim() : "A"), Param(":firm", User?.FirmNumber), Param(":id", int.Parse(f[0]))));
            return rows + " response(s) recorded";
        }

        /// <summary>Lines "client|scrip|pledgecode|quantity": new unpledge requests.</summary>
        public string SavepledgeSummaryDetails(string fileName)
        {
            int rows = ReadUpload(fileName).Sum(f => ExecuteNonQuery("insert into dpinstruction (firmnumber, kind, clientcode, scripcode, pledgecode, quantity) values (:firm, 'U', :cl, :sc, :pc, :q)",
                Param(":firm", User?.FirmNumber), Param(":cl", f[0]), Param(":sc", f[1]), Param(":pc", f[2]), Param(":q", decimal.Parse(f[3]))));
            return rows + " unpledge request(s) saved";
        }

        /// <summary>Lines "instructionid|quantity|executiondate": open requests changed.</summary>
        public string UpdateUnpledgerequest(string fileName)
        {
            int rows = ReadUpload(fileName).Sum(f => ExecuteNonQuery("update dpinstruction set quantity = :q, executiondate = :ed where firmnumber = :firm and instructionid = :id and status = 'R'",
                Param(":q", decimal.Parse(f[1])), Param(":ed", f.Length > 2 && f[2] != "" ? (object)DateTime.Parse(f[2]) : DBNull.Value), Param(":firm", User?.FirmNumber), Param(":id", int.Parse(f[0]))));
            return rows + " unpledge request(s) updated";
        }

        public clsZipFile getUnpledgeReqDetails(modPledgeRequestparam param)
        {
            return ToZipFile(GetDataTable("select instructionid, clientcode, scripcode, pledgecode, quantity, requestdate, executiondate, status, responseref from dpinstruction " +
                "where firmnumber = :firm and kind = 'U' and requestdate between :fd and :td and (:cl = '' or clientcode = :cl) and (:pc = '' or pledgecode = :pc) and (:st = '' or status = :st) order by instructionid",
                Filters(param)));
        }

        /// <summary>Each client's pledged stock by scrip and pledgee, less what open unpledge requests already ask for.</summary>
        public clsZipFile getpledgeSummaryDetails(modPledgeRequestparam param)
        {
            return ToZipFile(GetDataTable("select p.clientcode, p.scripcode, p.pledgecode, sum(p.quantity) as pledged, coalesce(max(r.requested), 0) as requested, sum(p.quantity) - coalesce(max(r.requested), 0) as available " +
                "from pledgestock p left join (select clientcode, scripcode, pledgecode, sum(quantity) as requested from dpinstruction where firmnumber = :firm and kind = 'U' and status in ('R', 'A') " +
                "group by clientcode, scripcode, pledgecode) r on r.clientcode = p.clientcode and r.scripcode = p.scripcode and r.pledgecode = p.pledgecode " +
                "where p.firmnumber = :firm and not p.unmarked and (:cl = '' or p.clientcode = :cl) and (:pc = '' or p.pledgecode = :pc) " +
                "group by p.clientcode, p.scripcode, p.pledgecode order by 1, 2", Filters(param)));
        }

        Oracle.ManagedDataAccess.Client.OracleParameter[] Filters(modPledgeRequestparam p)
        {
            return new[] { Param(":firm", User?.FirmNumber), Param(":fd", p.FromDate.Date), Param(":td", p.ToDate == DateTime.MinValue ? DateTime.MaxValue.Date : p.ToDate.Date),
                Param(":cl", (p.ClientCode ?? "").Trim()), Param(":pc", (p.PledgeCode ?? "").Trim()), Param(":st", (p.Status ?? "").Trim()) };
        }
    }
}
