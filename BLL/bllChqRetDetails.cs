using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllChqRetDetails : bllBase
    {
        public bllChqRetDetails(modUser user) : base(user)
        {
        }

        /// <summary>Cheque receipts of the dates, bank ('' all) and client ('' all), with their return when returned.</summary>
        public clsZipFile getChqRetDetails(modChqRetDetailsparam param)
        {
            return ToZipFile(GetDataTable("select l.entryid, l.voucherno, l.voucherdate, l.clientcode, l.chequeno, -l.amount as amount, l.bounced, r.returncode, r.returndate, r.boxseries " +
                "from ledger l left join chequereturn r on r.entryid = l.entryid where l.firmnumber = :firm and l.voucherdate between :sd and :ed and l.amount < 0 and l.chequeno is not null " +
                "and :bank in ('', l.bankcode, l.booktypecode) and :client in ('', l.clientcode) order by l.voucherdate, l.entryid",
                Param(":firm", User.FirmNumber), Param(":sd", param.FromDate.Date), Param(":ed", param.ToDate.Date), Param(":bank", param.BankCode ?? ""), Param(":client", param.ClientCode ?? "")));
        }

        /// <summary>The return codes with their statuses, and the user's buttons on the screen.</summary>
        public clsZipFile getStatusMemoDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Cheque Return");
            return ToZipFile(GetDataTable("select * from chequereturncode order by 1"));
        }

        /// <summary>Marks each receipt returned, files it in the box series param names and writes it to the audit.</summary>
        public string SaveChqRetDetails(List<modChqRetDetails> list, modChqRetDetailsparam param)
        {
            int saved = list.Sum(item => ExecuteNonQuery(@"with u as (update ledger set bounced = true where firmnumber = :firm and entryid = :id and not bounced returning clientcode, voucherno, voucherdate),
r as (insert into chequereturn select :firm, :id, :d, :code, :box from u)
insert into auditdatabase (firmnumber, operator, tablename, operation, accountcode, voucherno, voucherdate, newvalue) select :firm, :usr, 'chequereturn', 'ADD', clientcode, voucherno, voucherdate, :code from u",
                Param(":firm", User.FirmNumber), Param(":id", item.EntryId), Param(":d", item.ReturnDate.Date), Param(":code", item.ReturnCode), Param(":box", param.BoxSeries), Param(":usr", User.UserName)));
            return saved + " cheque(s) returned";
        }

        /// <summary>The last box series not full: its name, the returns filed in it and the entries it allows.</summary>
        public List<string> getLastRowCbox()
        {
            DataTable box = GetDataTable("select b.boxseries, (select count(*) from chequereturn r where r.firmnumber = b.firmnumber and r.boxseries = b.boxseries), b.totalentriesallowed " +
                "from chequebouncebox b where b.firmnumber = :firm and b.boxfull = 0 order by 1 desc limit 1", Param(":firm", User.FirmNumber));
            return box.Rows.Count == 0 ? new List<string>() : box.Rows[0].ItemArray.Select(Convert.ToString).ToList();
        }
    }
}
