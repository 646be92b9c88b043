using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Model;

namespace BLL
{
    public class bllClientInformation : bllBase, BllDisposable
    {
        public bllClientInformation(modUser user) : base(user)
        {
        }

        /// <summary>"" when no client of the firm holds the value as its broker code (vCheckFor starting with B) or volume code, else who does.</summary>
        public string CheckVolBrokCode(string vDuplicateValue, string vCheckFor)
        {
            return CheckDuplicateValue(vDuplicateValue, (vCheckFor ?? "").StartsWith("B", StringComparison.OrdinalIgnoreCase) ? "brokercode" : "volumecode");
        }

        /// <summary>A minor's guardian: the record at RecordNo (1-based) of all, or, with RecordNo 0, the one of Clientcode; Clientcode and the client's name come back.</summary>
        public clsZipFile GetClientGuardianDetails(int RecordNo, ref string Clientcode, out string tcClientName)
        {
            DataTable rows = GetDataTable("select g.clientcode, c.clientname, g.guardianname, g.relation, g.guardianpan from clientguardian g " +
                "join clientmaster c using (firmnumber, clientcode) where g.firmnumber = :firm and (:rec > 0 or g.clientcode = :code) order by g.clientcode",
                Param(":firm", User?.FirmNumber), Param(":rec", RecordNo), Param(":code", Clientcode ?? ""));
            int count;
            clsZipFile result = PagedLoad(rows, Math.Max(RecordNo, 1), false, out count);
            tcClientName = rows.Rows.Count == 0 ? "" : (string)rows.Rows[0]["clientname"];
            if (rows.Rows.Count > 0)
                Clientcode = (string)rows.Rows[0]["clientcode"];
            return result;
        }

        public string UpdateCluserdefined(string tcClientcode, UserdefinedDetailsSC mUserDefine)
        {
            ExecuteNonQuery("insert into clientuserdefined values (:firm, :code, :f1, :f2, :f3, :vol, :brok) on conflict (firmnumber, clientcode) do update set " +
                "field1 = :f1, field2 = :f2, field3 = :f3, volumecode = :vol, brokercode = :brok",
                Param(":firm", User?.FirmNumber), Param(":code", tcClientcode), Param(":f1", mUserDefine.Field1), Param(":f2", mUserDefine.Field2),
                Param(":f3", mUserDefine.Field3), Param(":vol", mUserDefine.VolumeCode), Param(":brok", mUserDefine.BrokerCode));
            return "User-defined fields of client " + tcClientcode + " saved";
        }

        /// <summary>The listed clients' bank accounts (kind BANK: bank, account, IFSC) and DP accounts (kind DP: DP id, beneficiary id).</summary>
        public clsZipFile getBulkBankandDpDetails(List<CLDetMasterSC> _list)
        {
            return ToZipFile(GetDataTable("select clientcode, 'BANK' as kind, bankcode as code, accountno as account, ifsccode from clientbankaccount where firmnumber = :firm and clientcode = any(:codes) " +
                "union all select clientcode, 'DP', dpid, beneficiaryid, null from clientdpaccount where firmnumber = :firm and clientcode = any(:codes) order by 1, 2, 3",
                Param(":firm", User?.FirmNumber), Param(":codes", _list.Select(c => c.ClientCode).ToArray())));
        }

        public clsZipFile getUserdefinedModirec(string tcClientcode)
        {
            return ToZipFile(GetDataTable("select * from clientuserdefined where firmnumber = :firm and clientcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", tcClientcode)));
        }

        /// <summary>"" when no client of the firm holds the value as what vCheckFor names (PAN, email, bank account, client, broker or volume code), else who does.</summary>
        public string CheckDuplicateValue(string vDuplicateValue, string vCheckFor)
        {
            return HeldBy(vDuplicateValue, vCheckFor, "");
        }

        string HeldBy(string vDuplicateValue, string vCheckFor, string vExceptClient)
        {
            string column = (vCheckFor ?? "").ToLowerInvariant();
            if (!new[] { "pan", "email", "bankaccount", "clientcode", "brokercode", "volumecode" }.Contains(column))
                return "Unknown check " + vCheckFor;
            string table = column.EndsWith("code") && column != "clientcode" ? "clientuserdefined" : "clientmaster";
            object holder = ExecuteScalar("select clientcode from " + table + " where firmnumber = :firm and " + column + " = :val and clientcode <> :except order by 1 limit 1",
                Param(":firm", User?.FirmNumber), Param(":val", vDuplicateValue), Param(":except", vExceptClient ?? ""));
            return holder == null ? "" : string.Format("{0} {1} is already held by client {2}", column, vDuplicateValue, holder);
        }

        /// <summary>The CIGNOREPANVERIFICATION setup parameter of the firm and year; "" when none is saved.</summary>
        public string IgnorePanVerification()
        {
            return Convert.ToString(ExecuteScalar("select parametervalue from setupparameters where firmnumber = :firm and financialyear = :year and parametername = 'CIGNOREPANVERIFICATION'",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear)));
        }

        /// <summary>"" when the PAN is well formed (five letters, four digits, a letter) and no other client holds it, else why not.</summary>
        public string VerifyPANNo(string vClientCode, string vPanNo)
        {
            if (!Regex.IsMatch(vPanNo ?? "", "^[A-Z]{5}[0-9]{4}[A-Z]$"))
                return "PAN " + vPanNo + " is not valid";
            return HeldBy(vPanNo, "pan", vClientCode);
        }

        // TODO ClientMasterUpdate (MasterService.ClientMasterUpdate in MasterService.7.svc.cs)
        public string ClientMasterUpdate(string FileName, string UserAction, bool IsInstitutionMaster)
        {
            throw new NotImplementedException();
        }

        // TODO GetFirmBehviour (MasterService.getFirmBehaviour in MasterService.7.svc.cs)
        public clsZipFile GetFirmBehviour()
        {
            throw new NotImplementedException();
        }

        // TODO getBankandDpDetails (MasterService.getBankandDpDetails in MasterService.7.svc.cs)
        public clsZipFile getBankandDpDetails(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getBenMasterDetail (MasterService.getBenMasterDetails in MasterService.7.svc.cs)
        public clsZipFile getBenMasterDetail(string cdpcode)
        {
            throw new NotImplementedException();
        }

        // TODO getBillingDetails (MasterService.getBillingDetails in MasterService.7.svc.cs)
        public clsZipFile getBillingDetails(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getBrokerageDetails (MasterService.getBrokCodeMaster in MasterService.7.svc.cs)
        public clsZipFile getBrokerageDetails(int RecordNo)
        {
            throw new NotImplementedException();
        }

        // TODO getBrokerageIDetails (MasterService.getBrokerageIDetails in MasterService.7.svc.cs)
        public clsZipFile getBrokerageIDetails(int RecordNo, ref string Clientcode, string tcUserState)
        {
            throw new NotImplementedException();
        }

        // TODO getBrokerageIIDetails (MasterService.getBrokerageIIDetails in MasterService.7.svc.cs)
        public clsZipFile getBrokerageIIDetails(int RecordNo, ref string Clientcode, string tcUserState)
        {
            throw new NotImplementedException();
        }

        // TODO getBrokerageIIIDetails (MasterService.getBrokerageIIIDetails in MasterService.7.svc.cs)
        public clsZipFile getBrokerageIIIDetails(int RecordNo, ref string Clientcode, string tcUserState)
        {
            throw new NotImplementedException();
        }

        // TODO getCentralKycDetails (MasterService.getCentralKycDetails in MasterService.8.svc.cs)
        public clsZipFile getCentralKycDetails(int RecordNo, string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getClientCodeTerm (MasterService.getClientCodeTermcode in MasterService.7.svc.cs)
        public clsZipFile getClientCodeTerm(string TerminalCode)
        {
            throw new NotImplementedException();
        }

        // TODO getClientMasterInfo (MasterService.ClientMasterInfo in MasterService.7.svc.cs)
        public clsZipFile getClientMasterInfo(int? CurrentRecord, ref string tcClientCode, out int Count, out int CurrPos, string tcCallingfrom)
        {
            Count = default(int);
            CurrPos = default(int);
            throw new NotImplementedException();
        }

        // TODO getClientMaxCount (MasterService.getClientMaxCount in MasterService.7.svc.cs)
        public int getClientMaxCount(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getClientSearchMaster (MasterService.getSearchClient in MasterService.7.svc.cs)
        public clsZipFile getClientSearchMaster(string lcfilter, string SingleClData)
        {
            throw new NotImplementedException();
        }

        // TODO getClientSearchbyClientCode (MasterService.getClientSearchbyClientCode in MasterService.7.svc.cs)
        public clsZipFile getClientSearchbyClientCode(string lcfilter, string lcOption)
        {
            throw new NotImplementedException();
        }

        // TODO getDematDetails (MasterService.DematMasterCheck in MasterService.7.svc.cs)
        public clsZipFile getDematDetails(string lcClientcode, DPDetailsSC listDpDetails)
        {
            throw new NotImplementedException();
        }

        // TODO getDirectClCodedet (MasterService.getDirectClCodedet in MasterService.7.svc.cs)
        public clsZipFile getDirectClCodedet(string maincode, string directcode)
        {
            throw new NotImplementedException();
        }

        // TODO getDuplicateDetails (MasterService.getDuplicateClient in MasterService.7.svc.cs)
        public clsZipFile getDuplicateDetails(string ClientCode, string TerminalCode)
        {
            throw new NotImplementedException();
        }

        // TODO getDuplicatePan (MasterService.getDuplicatePanCard in MasterService.7.svc.cs)
        public clsZipFile getDuplicatePan(string PanCardNo)
        {
            throw new NotImplementedException();
        }

        // TODO getDuplicateTerminal (MasterService.getDuplicateTerminal in MasterService.7.svc.cs)
        public clsZipFile getDuplicateTerminal(string ClientCode, string TerminalCode)
        {
            throw new NotImplementedException();
        }

        // TODO getEditRec (MasterService.getEditRec in MasterService.7.svc.cs)
        public clsZipFile getEditRec(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getExtraDetails (MasterService.getExtraDetails in MasterService.7.svc.cs)
        public clsZipFile getExtraDetails(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getFatcaDetails (MasterService.getFatcaDetails in MasterService.8.svc.cs)
        public clsZipFile getFatcaDetails(int RecordNo, ref string Clientcode, string TabOption)
        {
            throw new NotImplementedException();
        }

        // TODO getGroupingDetails (MasterService.getGroupingDetails in MasterService.7.svc.cs)
        public clsZipFile getGroupingDetails(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getGroupingMaster (MasterService.getGroupMasterDetail in MasterService.7.svc.cs)
        public clsZipFile getGroupingMaster(string cBranchcode, string OptionName)
        {
            throw new NotImplementedException();
        }

        // TODO getISINCodebyScripCode (MasterService.getISINCodebyScripCode in MasterService.7.svc.cs)
        public clsZipFile getISINCodebyScripCode(string lcfilter)
        {
            throw new NotImplementedException();
        }

        // TODO getIndClientDet (MasterService.getIndClientDet in MasterService.7.svc.cs)
        public string getIndClientDet(string tcClientcode, out string Termcode, out string Clientcode, out string Branchcode, out string CIvrcode)
        {
            Termcode = default(string);
            Clientcode = default(string);
            Branchcode = default(string);
            CIvrcode = default(string);
            throw new NotImplementedException();
        }

        // TODO getInstitutionParameterDetails (MasterService.getInstitutionParameterDetails in MasterService.7.svc.cs)
        public clsZipFile getInstitutionParameterDetails(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getJointHolderDetail (MasterService.getJointHolderDetails in MasterService.7.svc.cs)
        public clsZipFile getJointHolderDetail(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getKRADetailsI (MasterService.getKRADetailsI in MasterService.7.svc.cs)
        public clsZipFile getKRADetailsI(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getKRADetailsII (MasterService.getKRADetailsII in MasterService.7.svc.cs)
        public clsZipFile getKRADetailsII(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getLabelidentifier (MasterService.getLabelidentifier in MasterService.7.svc.cs)
        public clsZipFile getLabelidentifier()
        {
            throw new NotImplementedException();
        }

        // TODO getMasterDetails (MasterService.getMasters in MasterService.6.svc.cs)
        public clsZipFile getMasterDetails(int _ChkCondition, string tcFilter)
        {
            throw new NotImplementedException();
        }

        // TODO getMinor (MasterService.getMinor in MasterService.7.svc.cs)
        public clsZipFile getMinor(int RecordNo, ref string Clientcode, out string tcClientName)
        {
            tcClientName = default(string);
            throw new NotImplementedException();
        }

        // TODO getOtherDetails (MasterService.getOtherDetails in MasterService.7.svc.cs)
        public clsZipFile getOtherDetails(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getOtherDetailsMaster (MasterService.getOtherDetailsMaster in MasterService.7.svc.cs)
        public clsZipFile getOtherDetailsMaster()
        {
            throw new NotImplementedException();
        }

        // TODO getRemisser1Code (MasterService.getSubBrokerDetails in MasterService.7.svc.cs)
        public clsZipFile getRemisser1Code(string cBranchcode)
        {
            throw new NotImplementedException();
        }

        // TODO getRemissierDetails (MasterService.getRemissierDetails in MasterService.7.svc.cs)
        public clsZipFile getRemissierDetails(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getScanImage (MasterService.GetScanImage in MasterService.8.svc.cs)
        public clsZipFile getScanImage(string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getSearchClientDtls (MasterService.getSearchClientDtls in MasterService.7.svc.cs)
        public clsZipFile getSearchClientDtls(string lcfilter, string SingleClData)
        {
            throw new NotImplementedException();
        }

        // TODO getSegmentProductDetails (MasterService.getSegmentProductDetails in MasterService.7.svc.cs)
        public clsZipFile getSegmentProductDetails(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }

        // TODO getSmsUserDefineDetails (MasterService.getSmsUserDefineDetails in MasterService.7.svc.cs)
        public clsZipFile getSmsUserDefineDetails(int RecordNo, ref string Clientcode)
        {
            throw new NotImplementedException();
        }
    }
}
