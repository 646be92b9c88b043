using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllWriteOffBal : bllBase
    {
        public bllWriteOffBal(modUser user) : base(user)
        {
        }

        /// <summary>The most of a balance, either way, that is written off.</summary>
        const decimal Limit = 100;

        public clsZipFile getWritoffBal()
        {
            return ToZipFile(GetDataTable(@"select clientcode, c.clientname, sum(amount) as balance from ledger join clientmaster c using (firmnumber, clientcode)
 where firmnumber = :firm group by 1, 2 having sum(amount) <> 0 and abs(sum(amount)) <= :lim order by 1", Param(":firm", User?.FirmNumber), Param(":lim", Limit)));
        }

        /// <summary>Journals small balances to ToDate (of ClientCode; '' all) to AccountCode at VoucherDate; with nchkFilegen 1 also into FileName.</summary>
        public clsZipFile ExProcWriteOff(WriteOffExProcParam vGetWriteOffExProcExeParm, string icfiledirectoryPath, int nchkFilegen, string FileName, out clsZipFile OutputDatFile)
        {
            WriteOffExProcParam p = vGetWriteOffExProcExeParm;
            DataTable rows = new bllOffsetDrCr(User).Post("WO", p.AccountCode, p.ClientCode, p.ToDate, p.VoucherDate, "Balance written off", false, Limit);
            OutputDatFile = nchkFilegen == 1 ? WriteReportFile(rows, FileName, "WriteOff.csv", null) : null;
            return ToZipFile(rows);
        }
    }
}
