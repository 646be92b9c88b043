using Model;

namespace BLL
{
    public class bllBeneficiaryPOAStock : bllBase
    {
        public bllBeneficiaryPOAStock(modUser user) : base(user)
        {
        }

        public clsZipFile getExchangeDetails()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by exchangecode"));
        }

        /// <summary>The products offered on the option type (all when it is empty).</summary>
        public clsZipFile getProductMaster(string tcOptionType)
        {
            return ToZipFile(GetDataTable("select productcode, productname from productmaster where :type = '' or optiontype is null or optiontype = :type order by productcode",
                Param(":type", tcOptionType ?? "")));
        }
    }
}
