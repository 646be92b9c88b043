/*
 * Keeps unpledge instructions in dpinstruction: uploads add requests, change quantities and record
 * responses, and the queries list them. Run binds each line's fields in order as :a, :b, :c and so
 * on, plus the login's firm, so each upload's SQL text decides which field lands where. The
 * summary subtracts requests at R or A from pledged stock to show what can still be unpledged.
 */
using System.Linq;
using Model;

namespace BLL
{
    public class bllUnpledgeRequest : bllBase
    {
        public bllUnpledgeRequest(modUser user) : base(user)
        {
        }

        /// <summary>Requests of kind tcoption (U when empty) awaiting a response.</summary>
        public clsZipFile GetPledgeDetails(string tcoption)
        {
            // Appending U makes an empty or null option yield 'U', since only the first character
            // after trimming is used: 'pledge' gives 'P'.
            return ToZipFile(GetDataTable("select * from dpinstruction where firmnumber = :firm and kind = upper(left(trim(:k), 1)) and status = 'R' order by 1",
                Param(":firm", User?.FirmNumber), Param(":k", tcoption + "U")));
        }

        /// <summary>Lines "id|reference|status" (A accepted, J rejected).</summary>
        public string SavePledgeResponce(string fileName)
        {
            return Run(fileName, "update dpinstruction set responseref = :b, status = :c where instructionid = :a::int and firmnumber = :firm") + " response(s) recorded";
        }

        /// <summary>Lines "client|scrip|pledgee|quantity".</summary>
        public string SavepledgeSummaryDetails(string fileName)
        {
            return Run(fileName, "insert into dpinstruction (firmnumber, kind, clientcode, scripcode, pledgecode, quantity) values (:firm, 'U', :a, :b, :c, :d::numeric)") + " unpledge request(s) saved";
        }

        /// <summary>Lines "id|quantity": open requests' new quantity.</summary>
        public string UpdateUnpledgerequest(string fileName)
        {
            return Run(fileName, "update dpinstruction set quantity = :b::numeric where instructionid = :a::int and firmnumber = :firm and status = 'R'") + " unpledge request(s) updated";
        }

        int Run(string fileName, string sql)
        {
            // The sum counts affected rows, so a line whose id belongs to another firm, or for
            // quantity updates is no longer at R, adds 0.
            return ReadUpload(fileName).Sum(f => ExecuteNonQuery(sql, f.Select((v, i) => Param(":" + (char)('a' + i), v)).Concat(new[] { Param(":firm", User?.FirmNumber) }).ToArray()));
        }

        public clsZipFile getUnpledgeReqDetails(modPledgeRequestparam param)
        {
            return ToZipFile(GetDataTable("select * from dpinstruction where firmnumber = :firm and kind = 'U' and requestdate between :fd and :td " +
                "and :cl in ('', clientcode) and :st in ('', status) order by 1", Filters(param)));
        }

        public clsZipFile getpledgeSummaryDetails(modPledgeRequestparam param)
        {
            // Available is pledged quantity minus requests at R or A for the same client, scrip
            // and pledgee, so 100 pledged with 30 awaiting and 20 accepted gives 50. Unmarked
            // pledge rows are left out.
            return ToZipFile(GetDataTable("select clientcode, scripcode, pledgecode, sum(quantity) - coalesce((select sum(quantity) from dpinstruction where firmnumber = :firm and kind = 'U' " +
                "and status in ('R', 'A') and (clientcode, scripcode, pledgecode) = (p.clientcode, p.scripcode, p.pledgecode)), 0) as available from pledgestock p " +
                "where firmnumber = :firm and not unmarked and :cl in ('', clientcode) group by 1, 2, 3 order by 1, 2", Filters(param)));
        }

        Oracle.ManagedDataAccess.Client.OracleParameter[] Filters(modPledgeRequestparam p)
        {
            // Both queries share these five binds, and an empty client or status matches all.
            return new[] { Param(":firm", User?.FirmNumber), Param(":fd", p.FromDate.Date), Param(":td", p.ToDate.Date), Param(":cl", p.ClientCode ?? ""), Param(":st", p.Status ?? "") };
        }
    }
}
