using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSpecialTermsConditionBrokerage : bllBase
    {
        public bllSpecialTermsConditionBrokerage(modUser user) : base(user)
        {
        }

        // TODO GetSpecialTermCondBrokerageUpdate (MasterService.GetSpecialTermCondBrokerageUpdate in MasterService.4.svc.cs)
        public string GetSpecialTermCondBrokerageUpdate(List<SpecialTermsConditionBrokParam> vSpecialTermsConditionBrokParam, string UserAction, out clsZipFile loGrid)
        {
            loGrid = default(clsZipFile);
            throw new NotImplementedException();
        }

        // TODO GetSpecialTermsBrokDetails (MasterService.GetSpecialTermsBrokDetails in MasterService.4.svc.cs)
        public clsZipFile GetSpecialTermsBrokDetails(string lcClientCode, string tcMainString, string tcSubString, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO SpecialBrokDele (MasterService.SpecialBrokDele in MasterService.4.svc.cs)
        public void SpecialBrokDele(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcClientcode, string tcScripcode, int tnProductcode)
        {
            throw new NotImplementedException();
        }

        // TODO getSpecialBrokOtherDtls (MasterService.getSpecialBrokOtherDtls in MasterService.4.svc.cs)
        public clsZipFile getSpecialBrokOtherDtls(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
