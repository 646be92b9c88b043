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
    }
}
