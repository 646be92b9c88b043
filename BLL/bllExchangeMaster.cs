/*
 * Serves two tables: the exchange list, which no query here filters by firm, and the firm's
 * employee targets for the login's financial year. Each list comes with the user's role buttons
 * for its screen and is paged through PagedLoad. Exchanges are added, changed or deleted through
 * SaveByAction, while a target is saved by one upsert.
 */
using Model;

namespace BLL
{
    public class bllExchangeMaster : bllBase
    {
        public bllExchangeMaster(modUser user) : base(user)
        {
        }

        /// <summary>The employees' targets for the login's financial year.</summary>
        public clsZipFile GetEmployeeMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Employee Target Master");
            return PagedLoad(GetDataTable("select employeecode, employeename, targetamount from employeetarget where firmnumber = :firm and financialyear = :year order by 1",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear)), RecordNum, AllRecords, out count);
        }

        public string GetExchangeDetails(getExchangeMast vExchParam, string UserAction)
        {
            // On add, a null segment defaults to 'CM' and an existing code is left as it is. On
            // change, a null segment keeps the stored one, while the name is always overwritten.
            return SaveByAction("Exchange " + vExchParam.ExchangeCode, UserAction,
                "insert into exchangemaster (exchangecode, exchangename, segment) values (:code, :name, coalesce(:segment, 'CM')) on conflict do nothing",
                "update exchangemaster set exchangename = :name, segment = coalesce(:segment, segment) where exchangecode = :code",
                "delete from exchangemaster where exchangecode = :code",
                Param(":code", vExchParam.ExchangeCode), Param(":name", vExchParam.ExchangeName), Param(":segment", vExchParam.Segment));
        }

        public clsZipFile GetExchangeMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Exchange Master");
            // Not filtered by firm, so every user gets the same exchanges.
            return PagedLoad(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by 1"), RecordNum, AllRecords, out count);
        }

        /// <summary>Sets the employee's target for the login's financial year.</summary>
        public string SetEmpTargetMaster(EmployeeTargetMaster vExchParam)
        {
            // Keyed on firm, year and employee: saving again in the same year replaces the name
            // and target, while another year gets its own row.
            ExecuteNonQuery("insert into employeetarget values (:firm, :year, :code, :name, :target) on conflict (firmnumber, financialyear, employeecode) " +
                "do update set employeename = :name, targetamount = :target", Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear),
                Param(":code", vExchParam.EmployeeCode), Param(":name", vExchParam.EmployeeName), Param(":target", vExchParam.TargetAmount));
            return "Target of employee " + vExchParam.EmployeeCode + " saved";
        }
    }
}
