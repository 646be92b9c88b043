/*
 * Finds dormant or active clients by their last trade before a date, writes that list to a file
 * and returns it zipped or as an SMS file; the update marks listed clients dormant or not with a
 * remark.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class BLLDormantAcc : bllBase
    {
        public BLLDormantAcc(modUser user) : base(user)
        {
        }

        /// <summary>Clients without trades (tldormant false: with) in the tnTotaldays before the date; tcDormantAccfile their file; tlWebService: the list as an SMS file.</summary>
        public clsZipFile getDormantaccountdetails(DateTime ldTranDate, int tnTotaldays, int tnIncludepreviousyear, string OptionType, out string tcDormantAccfile,
            bool tldormant, int tnIncludeInstclient, bool tlWebService)
        {
            // The left join keeps clients without trades; their null last date becomes 1900-01-01,
            // so they are always dormant. With 90 days, a last trade 100 days before the date is
            // dormant. The having compares that test with :dormant, so false returns active
            // clients. :prev 0 keeps trades of the user's financial year, with null years treated
            // as current.
            DataTable rows = GetDataTable(@"select c.clientcode, clientname, max(tradedate) lasttradedate, cast(:asof as date) - max(tradedate) idledays
 from clientmaster c left join trades t on t.firmnumber = c.firmnumber and t.clientcode = c.clientcode and t.tradedate <= :asof
 and (:prev = 1 or coalesce(t.financialyear, :fy) = :fy) where c.firmnumber = :firm and (:inst = 1 or not c.isinstitution)
 group by 1, 2 having (coalesce(max(tradedate), date '1900-01-01') < cast(:asof as date) - :days) = :dormant order by 1",
                Param(":asof", ldTranDate.Date), Param(":prev", tnIncludepreviousyear), Param(":fy", User.FinancialYear ?? ""), Param(":firm", User.FirmNumber),
                Param(":inst", tnIncludeInstclient), Param(":days", tnTotaldays), Param(":dormant", tldormant));
            // WriteReportFile gets a copy of the table; only exactly "XML" gives .xml, and a null
            // result leaves "".
            tcDormantAccfile = WriteReportFile(rows.Copy(), "DormantAcc" + ldTranDate.ToString("ddMMyyyy") + ("XML".Equals(OptionType) ? ".xml" : ".csv"), "", null)?.ZipName ?? "";
            return tlWebService ? SmsFile(rows) : ToZipFile(rows);
        }

        /// <summary>The file's first field: a client.</summary>
        public string UpdateDormantAcc(string tcDormantAccfile, bool tldormant, string tcRemark)
        {
            // With tldormant false the flag is cleared, but the remark is still written.
            return ExecuteNonQuery(@"update clientmaster set dormant = :dormant, dormantremark = :remark where firmnumber = :firm and clientcode in
 (select split_part(f[1], ',', 1) from uploadrows(:f))", Param(":dormant", tldormant), Param(":remark", tcRemark), Param(":firm", User.FirmNumber),
                Param(":f", FileText(tcDormantAccfile))) + " accounts marked";
        }
    }
}
