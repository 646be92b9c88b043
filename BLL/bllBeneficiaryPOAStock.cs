using System;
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

        // TODO getAllCompanies (MasterService.getAllCompanies in QweryDataService.cs)
        public clsZipFile getAllCompanies()
        {
            throw new NotImplementedException();
        }

        // TODO getBenMaster (MasterService.getBenMaster in QweryDataService.cs)
        public clsZipFile getBenMaster()
        {
            throw new NotImplementedException();
        }

        // TODO getBeneficiaryGrid (MasterService.getStockAcrossBeneficiary in QweryDataService.cs)
        public clsZipFile getBeneficiaryGrid(string tcExchangecode, string tcBendpcode, string tcBendpid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdMarketdate, string tcStartcode, string tcEndcode, string tcBackend, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireexchange, int tnEntiredp, int tnEntiredate, int tnEntireclients, int tnLasclients, int tnLastvaluation, int tnIlliquidpickup, DateTime tdIlliquiddate, string tcPerPoastring, string ExcelFileName, int tnEntirescrips, string tcStartscripcode, string tcEndscripcode, int tnEntireproduct, string tcProductcode, int tnSebimtfclients)
        {
            throw new NotImplementedException();
        }

        // TODO getBeneficiaryPOADosFile (MasterService.getBeneficiaryPOADosFile in QweryDataService.cs)
        public clsZipFile getBeneficiaryPOADosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName, string tcExchangecode, string tcBendpcode, string tcBendpid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdMarketdate, string tcStartcode, string tcEndcode, string tcBackend, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireexchange, int tnEntiredp, int tnEntiredate, int tnEntireclients, int tnLasclients, int tnLastvaluation, int tnIlliquidpickup, DateTime tdIlliquiddate, string tcPerPoastring, BeneficiaryPOAStockEntity o, int tnEntirescrips, string tcStartscripcode, string tcEndscripcode, int tnEntireproduct, string tcProductcode, int tnSebimtfclients, out string tcXMLFileNm)
        {
            tcXMLFileNm = default(string);
            throw new NotImplementedException();
        }

        // TODO getClientAccFilter (MasterService.getClientAccFilter in QweryDataService.cs)
        public clsZipFile getClientAccFilter(int tnAngleselection, string lcFilter)
        {
            throw new NotImplementedException();
        }
    }
}
