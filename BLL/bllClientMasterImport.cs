/*
 * Adds uploaded client lines to clientmaster, links each newly added client to a beneficiary
 * account under one DP id, and returns the added clients zipped. The DP id is resolved once before
 * the loop. Each line then runs one statement whose first step inserts the client and whose second
 * step inserts the DP link from the row the first step returns.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllClientMasterImport : bllBase
    {
        public bllClientMasterImport(modUser user) : base(user)
        {
        }

        /// <summary>Uploaded lines "code|name|branch|email|pan|beneficiary id" into the client master (email only when tnEmailstatus is 1), each beneficiary id
        /// under DP id tcBendpid (else that of DP code tcBendpcode); the clients added.</summary>
        public clsZipFile getClientImport(string tcFilename, int tnEmailstatus, String tcBendpcode, String tcBendpid, Int32 tcTotalRec, Int32 tcSucessRec, decimal tcRecPrec)
        {
            // A blank tcBendpid is replaced by the dpid that dpmaster holds for the firm, kind 'D'
            // and the given DP code, with a null code bound as ''.
            string dp = string.IsNullOrWhiteSpace(tcBendpid) ? String(ExecuteScalar("select dpid from dpmaster where firmnumber = :firm and kind = 'D' and dpcode = :c",
                Param(":firm", User.FirmNumber), Param(":c", tcBendpcode ?? "")), true) : tcBendpid;
            var added = new DataTable();
            foreach (string[] r in ReadUpload(tcFilename))
            {
                // A short line yields "" for the missing fields: "C1|Ann" gives branch, email, PAN
                // and beneficiary ''. nullif then stores those columns as null.
                Func<int, string> f = i => r.Length > i ? r[i].Trim() : "";
                // A client code that already exists hits "on conflict do nothing", so c returns no
                // row. That client then gets no DP link and is left out of added; d also adds no
                // link when the beneficiary or DP id is ''.
                added.Merge(GetDataTable(@"with c as (insert into clientmaster (firmnumber, clientcode, clientname, branchcode, email, pan) values (:firm, :code, :name, nullif(:br, ''),
 case when :mail = 1 then nullif(:email, '') end, nullif(:pan, '')) on conflict do nothing returning clientcode, clientname, branchcode, email, pan),
 d as (insert into clientdpaccount select :firm, clientcode, :dp, :ben, true from c where :ben <> '' and :dp <> '') select * from c",
                    Param(":firm", User.FirmNumber), Param(":code", f(0)), Param(":name", f(1)), Param(":br", f(2)), Param(":mail", tnEmailstatus), Param(":email", f(3)),
                    Param(":pan", f(4)), Param(":ben", f(5)), Param(":dp", dp)));
            }
            return ToZipFile(added);
        }
    }
}
