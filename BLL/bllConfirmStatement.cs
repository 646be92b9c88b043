/*
 * Builds one client's confirmation download, or every client's when EntireAccounts is 1. With
 * FormType DematView it nets the client's demat movements per scrip up to the end date. Otherwise
 * it takes the statement of account from bllFinanceScreen. Either table is written out as a CSV.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllConfirmStatement : bllBase
    {
        public bllConfirmStatement(modUser user) : base(user)
        {
        }

        /// <summary>Demat holdings at the end date with FormType DematView, else the statement of account.</summary>
        public clsZipFile getConfirmStatementDosFile(string ClientCode, NotionalPrfLossFilterCriteria objNotionalPrfLossFilterCriteria, ConfirmStateFilterCriteria objConfirmStateFilterCriteria)
        {
            // Null criteria are replaced by fresh instances so the property reads below cannot
            // throw; the defaults then decide dates, form type and exchange.
            var n = objNotionalPrfLossFilterCriteria ?? new NotionalPrfLossFilterCriteria();
            var c = objConfirmStateFilterCriteria ?? new ConfirmStateFilterCriteria();
            // An empty client makes the query's (:c = '' or ...) test pass for every row, so all
            // clients are listed; the statement call gets the same empty code.
            string client = n.EntireAccounts == 1 ? "" : ClientCode;
            // Inflows ('I') add and every other trantype subtracts, e.g. I 100 and O 30 give 70;
            // the HAVING drops scrips whose net is exactly zero.
            DataTable rows = n.FormType == FormTypeName.DematView
                ? GetDataTable(@"select d.clientcode, d.scripcode, s.scripname, sum(case when d.trantype = 'I' then d.quantity else -d.quantity end) as quantity
  from dematinout d left join scripmaster s on s.scripcode = d.scripcode where d.firmnumber = :firm and d.transdate <= :ed and (:c = '' or d.clientcode = :c)
   and (:ex = '' or d.exchangecode = :ex) group by d.clientcode, d.scripcode, s.scripname having sum(case when d.trantype = 'I' then d.quantity else -d.quantity end) <> 0 order by 1, 2",
                    Param(":firm", User.FirmNumber), Param(":ed", c.EndDate.Date), Param(":c", client ?? ""), Param(":ex", c.ExchangeCode ?? ""))
                : new bllFinanceScreen(User).Statement(c.StartDate, c.EndDate, client, "", "", 0, "", c.ExchangeCode, "", 0, 1, 0);
            // The file name carries the client code, with "ALL" handed to SafeFileName as the
            // alternative for the all-accounts case.
            return WriteReportFile(rows, c.FileName, "Confirmation_" + SafeFileName(client, "ALL") + ".csv", "");
        }
    }
}
