using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllForm10DBVerification : bllBase
    {
        public bllForm10DBVerification(modUser user) : base(user)
        {
        }

        /// <summary>Form 10DB: each client's traded value and STT over the dates, of the firm unless intIgnoreFirmNumber is 1; verified when the client has a PAN.
        /// asFile: as the file NDT....txt.</summary>
        public clsZipFile VerifyDetails(Form10DBVerificationRequestSC objVerificationReq, bool asFile)
        {
            var q = objVerificationReq;
            DataTable rows = GetDataTable(@"select t.firmnumber, t.clientcode, c.clientname, c.pan, sum(abs(t.quantity) * t.rate) tradevalue, sum(t.stt) stt, coalesce(c.pan, '') <> '' verified
 from trades t join clientmaster c using (firmnumber, clientcode) where (:ign = 1 or t.firmnumber = :firm) and t.tradedate between :sd and :ed group by 1, 2, 3, 4 order by 1, 2",
                Param(":ign", q.intIgnoreFirmNumber), Param(":firm", q.strFirmNumber ?? User.FirmNumber), Param(":sd", q.dtStartDate.Date), Param(":ed", q.dtEndDate.Date));
            return asFile ? SmsFile(rows) : ToZipFile(rows);
        }

        /// <summary>The firms; ScripExcep: the scrips listed in lcException (codes separated by commas).</summary>
        public clsZipFile GetFirmMaster(ref clsZipFile ScripExcep, string lcException)
        {
            ScripExcep = ToZipFile(GetDataTable("select scripcode, scripname, isin from scripmaster where scripcode = any(string_to_array(replace(:ex, ' ', ''), ',')) order by 1", Param(":ex", lcException ?? "")));
            return new bllLDClassLibrary(User).GetFirmMaster();
        }

        /// <summary>Marks the firm's clients that have an account (same code) in the second firm as LAS clients, unmarks the others.</summary>
        public String LASClientAutoMarkup(string FirmNumber, string FinancialYear, string SecondFimrnumber)
        {
            return ExecuteScalar(@"with u as (update clientmaster c set lasclient = exists (select 1 from clientmaster s where s.firmnumber = :second and s.clientcode = c.clientcode)
 where c.firmnumber = :firm returning lasclient) select count(*) filter (where lasclient) from u", Param(":firm", FirmNumber ?? ""), Param(":second", SecondFimrnumber ?? "")) + " client(s) marked as LAS";
        }
    }
}
