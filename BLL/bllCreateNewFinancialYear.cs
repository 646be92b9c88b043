/*
 * Moves firms into their next financial year. The listing proposes, per firm, the next year and
 * the session's login, and the caller sends the rows back with passwords. Each row whose login
 * opens a connection gets its ledger balances carried forward and the firm's year switched. That
 * work runs under the row's login, through a second instance.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL.SystemSupport
{
    public class bllCreateNewFinancialYear : bllBase
    {
        public bllCreateNewFinancialYear(modUser user) : base(user)
        {
        }

        /// <summary>Each firm with its year, the year after it and the login (of the session) that creates it.</summary>
        public clsZipFile GetCreateNewFinancialYear()
        {
            // Only years that start with four digits and a dash are listed. A year whose first
            // four digits are N becomes (N+1)-(N+2).
            return ToZipFile(GetList<modCreateNewFinancialYear>("select firmnumber, firmname, financialyear, (left(financialyear, 4)::int + 1) || '-' || (left(financialyear, 4)::int + 2) " +
                "newfinancialyear, :usr username, :ds servicename from multicompany where financialyear ~ '^[0-9]{4}-' order by 1", Param(":usr", User.UserName), Param(":ds", User.DataString)));
        }

        public Boolean GetTestConnection(string vUserName, string vPassword, string vServiceName)
        {
            try
            {
                // A blank service name falls back to the session's data string. The using block
                // closes the connection as soon as it has opened.
                using (var connection = new OracleConnection(string.Format("Data Source={0};User Id={1};Password={2}",
                    string.IsNullOrWhiteSpace(vServiceName) ? User.DataString : vServiceName, vUserName, vPassword)))
                    connection.Open();
                return true;
            }
            catch (Exception e) when (e is DbException || e is ArgumentException)
            {
                // Database errors and malformed connection strings count as a failed login; any
                // other exception passes to the caller.
                return false;
            }
        }

        /// <summary>With each row's login: carries the firm's ledger balances of its year into the new year (opening entries on 1 April) and makes the new year
        /// the firm's; each row comes back with its Status.</summary>
        public clsZipFile SetNewFinancialYear(List<modCreateNewFinancialYear> vFile)
        {
            // A null list is walked as empty.
            foreach (modCreateNewFinancialYear row in vFile ?? new List<modCreateNewFinancialYear>())
            {
                if (!GetTestConnection(row.UserName, row.Password, row.ServiceName))
                {
                    row.Status = "Login failed";
                    continue;
                }
                var year = new bllCreateNewFinancialYear(User);
                // The ledger statements run on this separate instance, which UseLogin gives the
                // row's login.
                year.UseLogin(row.UserName, row.Password, row.ServiceName);
                // Inserts one opening entry per client whose old-year total is nonzero, dated 1
                // April of the year in the new year's first four digits. A client with +500 and
                // -500 gets no entry. The new year must start with four digits for the cast to
                // succeed.
                int opened = year.ExecuteNonQuery("insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, amount, narration) " +
                    "select firmnumber, :new, 'OPENING', 'OP', make_date(left(:new, 4)::int, 4, 1), clientcode, sum(amount), 'Opening balance' from ledger " +
                    "where firmnumber = :f and financialyear = :old group by firmnumber, clientcode having sum(amount) <> 0",
                    Param(":new", row.NewFinancialYear), Param(":f", row.FirmNumber), Param(":old", row.FinancialYear));
                year.ExecuteNonQuery("update multicompany set financialyear = :new where firmnumber = :f", Param(":new", row.NewFinancialYear), Param(":f", row.FirmNumber));
                // Status reports how many opening entries were inserted.
                row.Status = "Created: " + opened + " opening balance(s)";
            }
            return ToZipFile(vFile);
        }
    }
}
