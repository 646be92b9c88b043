using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllNBFCtoSecurities : bllBase
    {
        public bllNBFCtoSecurities(modUser user) : base(user)
        {
        }

        // TODO GetNBFCtoSecuritybll (MasterService.GetNBFCtoSecurity in DayToDayService.4.svc.cs)
        public clsZipFile GetNBFCtoSecuritybll(ModNBFCtoSecurities nbfc)
        {
            throw new NotImplementedException();
        }

        // TODO InsertNBFCtoSecuritybll (MasterService.insertNBFCtoSecurity in DayToDayService.4.svc.cs)
        public string InsertNBFCtoSecuritybll(string icimportfile, string icnbfcfile, string icsecuritiesfile, string icfiledirectory, string icnbfcvoucherseries, string icnbfcexchange, double innbfcvoucherno, DateTime idnbfcvoucherdate, string icnbfccashbank, string icnbfcchequenumber, string icnbfcnarrationline1, string icnbfcnarrationline2, string icnbfcnarrationline3, string icnbfcnarrationline4, string icsecuritiesfirmnumber, string icsecuritiesvoucherseries, string icsecuritiesexchange, double insecuritiesvoucherno, DateTime idsecuritiesvoucherdate, string icsecuritiescashbank, string icsecuritiesnarrationline1, string icsecuritiesnarrationline2, string icsecuritiesnarrationline3, string icsecuritiesnarrationline4, string icexportbankformat, string icnbfcshortcode, string icnbfcbankaccountnumber, string icnbfcbankbranch, string icsecuritiesbankaccountnumber, string icnbfctransfer, long NNbfcBreakupValue, long NNbfcMinimumBalance, string tcOption, int tnPurpose, int tnautomarkbankreco)
        {
            throw new NotImplementedException();
        }

        // TODO getNBFCtoSecuritiesDetails (MasterService.getNBFCtoSecuritiesDetails in DayToDayService.4.svc.cs)
        public clsZipFile getNBFCtoSecuritiesDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getNBFCtoSecuritiesDetailsFilter (MasterService.getNBFCtoSecuritiesDetailsFilter in DayToDayService.4.svc.cs)
        public clsZipFile getNBFCtoSecuritiesDetailsFilter(string firm)
        {
            throw new NotImplementedException();
        }

        // TODO getSecuritytoNBFC (MasterService.getSecuritytoNBFC in DayToDayService.5.svc.cs)
        public clsZipFile getSecuritytoNBFC(ModNBFCtoSecurities nbfc)
        {
            throw new NotImplementedException();
        }

        // TODO insertInstitutionalpayout (MasterService.insertInstitutionalpayout in DayToDayService.6.svc.cs)
        public clsZipFile insertInstitutionalpayout(string lcJustfilename, string lcoption, string lcInstitutionalFile, InstitutionpayoutSC _InstitutionpayoutSC)
        {
            throw new NotImplementedException();
        }

        // TODO showDD (MasterService.GetChequeDD in DayToDayService.4.svc.cs)
        public string showDD(string tcAccounttype, string tcCashbankcode, string tcSeriescode, int tnVoucherno, out string chequeno, out double cashamount)
        {
            chequeno = default(string);
            cashamount = default(double);
            throw new NotImplementedException();
        }
    }
}
