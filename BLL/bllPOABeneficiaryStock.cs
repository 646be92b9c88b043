using Model;

namespace BLL
{
    public class bllPOABeneficiaryStock : bllBase
    {
        public bllPOABeneficiaryStock(modUser user) : base(user)
        {
        }

        /// <summary>The client's POA transfers of the scrip (any when blank) made by the date and not executed by then; POAinTransitValue whether any are.</summary>
        public clsZipFile setPOAStockinTransit(POAStockinTransit poaStockintransit, out bool POAinTransitValue)
        {
            clsZipFile rows = ToZipFile(GetDataTable(@"select transferid, kind, exchangecode, settlementno, clientcode, scripcode, quantity, poadate, executiondate from poatransfer
 where firmnumber = :firm and :cl in ('', clientcode) and :sc in ('', scripcode) and poadate <= :d and (executiondate is null or executiondate > :d) order by poadate, transferid",
                Param(":firm", User.FirmNumber), Param(":cl", poaStockintransit.ClientCode ?? ""), Param(":sc", poaStockintransit.ScripCode ?? ""), Param(":d", poaStockintransit.AsOfDate.Date)));
            POAinTransitValue = rows != null;
            return rows;
        }
    }
}
