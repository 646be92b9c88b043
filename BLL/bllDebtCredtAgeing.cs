/*
 * Supplies the debit credit ageing screen. It gives a master list of firms, branches or exchanges
 * for the filters, an ageing analysis delegated to bllService1 with this screen's inputs, and a
 * save of entered amounts that also goes to bllService1.
 */
using System;
using Model;

namespace BLL
{
    public class bllDebtCredtAgeing : bllBase
    {
        public bllDebtCredtAgeing(modUser user) : base(user)
        {
        }

        /// <summary>The firms (Option FIRM), branches (BRANCH) or exchanges.</summary>
        public clsZipFile getMasterDetails(string Option)
        {
            // The option is trimmed and upper-cased, so null, blank or any other value lists
            // exchanges. Each branch returns code and name columns sorted by code. Only the branch
            // list is limited to the user's firm.
            string option = (Option ?? "").Trim().ToUpper();
            return ToZipFile(GetDataTable(option == "FIRM" ? "select firmnumber as code, firmname as name from multicompany order by 1"
                : option == "BRANCH" ? "select branchcode as code, branchname as name from branchmaster where firmnumber = :firm order by 1"
                : "select exchangecode as code, exchangename as name from exchangemaster where :firm = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Service1's ageing; lcXmlFileName names its export.</summary>
        public clsZipFile getDebtCredtAnalysis(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection,
            double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, int tnTotaldays7, int tnTotaldays8,
            int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, DateTime tdMarketDate, DateTime tdPoadate, int tnAgeingasperLD, string tcFirmfilter, string tcActiveClients,
            ref string p_Error, out string lcXmlFileName, out string[] RoleButton, out string tcSebiageingdate, string tcColumnHeader, int tnIncludepreviousyear)
        {
            clsZipFile export, grid;
            string cash, fo, s1, s2, s3, s4;
            RoleButton = RoleButtons("Debit Credit Ageing");
            // Arguments this screen lacks go as null or 0. The cash, fo, grid and s1 to s4 outputs
            // are discarded, so only the rows, the export and tcSebiageingdate reach the caller.
            clsZipFile rows = new bllService1(User).getDebtCredtAnalysis(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3, tcDbfalias, tnAngleselection,
                tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring, tnTotaldays4, tnTotaldays5, tnTotaldays6, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11,
                tnTotaldays12, tdMarketDate, tdPoadate, null, null, null, null, null, tnAgeingasperLD, null, null, null, null, null, tcFirmfilter, ref p_Error, tnIncludepreviousyear, out export,
                0, 0, 0, 0, 0, out grid, out cash, out fo, 0, 0, out tcSebiageingdate, null, null, out s1, out s2, out s3, out s4, tcColumnHeader, null, 0, 0, 0, 0, 0, 0, 0, 0);
            // When there is no export, the file name is blank.
            lcXmlFileName = export == null ? "" : export.ZipName;
            return rows;
        }

        /// <summary>Saves p_Str's lines (client|amount|remarks) as today's rows.</summary>
        public string DebtCrdtSave(string p_Str, ref string p_Error)
        {
            // The rows take DateTime.Today as their date. p_Error is passed by reference, so
            // bllService1's message reaches the caller.
            return new bllService1(User).LD_DebtCrdtSave(p_Str, null, null, null, null, null, DateTime.Today, "", 0, ref p_Error);
        }
    }
}
