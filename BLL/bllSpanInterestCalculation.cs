using System;
using Model;

namespace BLL
{
    public class bllSpanInterestCalculation : bllBase
    {
        public bllSpanInterestCalculation(modUser user) : base(user)
        {
        }

        /// <summary>The screen's choices: exchanges with tcOptionType "E", firms with "F", else the firm's clients; RoleButton the user's rights on it.</summary>
        public clsZipFile SpanIntCalFillDetails(string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons("SpanInterestCalculation");
            string option = (tcOptionType ?? "").Trim().ToUpper();
            return ToZipFile(option.StartsWith("E") ? GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by 1")
                : option.StartsWith("F") ? GetDataTable("select firmnumber, firmname from multicompany order by 1")
                : ClientPickList(0, "", ""));
        }

        public void Spaninterestcalculation(string boardStatusDir, DateTime fromDate, DateTime toDate, int userKey, int userLevel, int roleType, string code, int isRateCode, double contractAmount, int billingType, SpanInterest threshold, string level, string spanInterestURL, string interestToDate, string localPath, ref string resultPath, string d, string p, string z, string x, int interestException, string listSettlementType, ref clsZipFile zipFile)
        {
            throw new NotImplementedException();
        }
    }
}
