using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.Paramaters;

namespace BLL
{
    public class bllTerminal : bllBase
    {
        public bllTerminal(modUser user) : base(user)
        {
        }

        // TODO DeleteTerminal (MasterService.DeleteTerminal in MasterService.svc.cs)
        public string DeleteTerminal(TerminalEntity o)
        {
            throw new NotImplementedException();
        }

        // TODO InsertTerminal (MasterService.InsertTerminal in MasterService.svc.cs)
        public string InsertTerminal(TerminalEntity o)
        {
            throw new NotImplementedException();
        }

        // TODO UpdateTerminal (MasterService.UpdateTerminal in MasterService.svc.cs)
        public string UpdateTerminal(TerminalEntity o)
        {
            throw new NotImplementedException();
        }

        // TODO getClientNames (MasterService.getClientNames in MasterService.svc.cs)
        public clsZipFile getClientNames(TerminalEntity o)
        {
            throw new NotImplementedException();
        }

        // TODO getClientsForDeletion (MasterService.getClientsForDeletion in MasterService.svc.cs)
        public clsZipFile getClientsForDeletion()
        {
            throw new NotImplementedException();
        }

        // TODO getMatchingClientNames (MasterService.getClientDetials in MasterService.svc.cs)
        public clsZipFile getMatchingClientNames(string ClientCode, string FirmNumber, string lcOptionName)
        {
            throw new NotImplementedException();
        }

        // TODO getPoatoNonPoa (MasterService.getPoatoNonPoa in MasterService.cs)
        public clsZipFile getPoatoNonPoa(List<CLDetMasterSC> listpoatononpoa, DateTime tdtransactiondate)
        {
            throw new NotImplementedException();
        }

        // TODO getSearchWindow (MasterService.getClientDataForSearch in MasterService.svc.cs)
        public clsZipFile getSearchWindow(string strFilterCriteria)
        {
            throw new NotImplementedException();
        }

        // TODO getTerm (MasterService.getTerm in MasterService.cs)
        public clsZipFile getTerm(string tcterminalcode, double lnRecNo, string tcCalledfor, out string[] RoleButton, string tcoptname)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getTerminalAccCriteria (MasterService.getTerminalAccCriteria in MasterService.svc.cs)
        public clsZipFile getTerminalAccCriteria(string strCondition)
        {
            throw new NotImplementedException();
        }

        // TODO getTerminalDetails (MasterService.getWholeTerminalList in MasterService.svc.cs)
        public clsZipFile getTerminalDetails()
        {
            throw new NotImplementedException();
        }

        // TODO getTerminalDetails (MasterService.getTerminalDetails in MasterService.svc.cs)
        public clsZipFile getTerminalDetails(int? vRecordnumber, bool AllRecords, out int TotalCount, out string[] RoleButton)
        {
            TotalCount = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getTerminalDosFile (MasterService.getTerminalDosFile in MasterService.svc.cs)
        public clsZipFile getTerminalDosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName, string strExchange)
        {
            throw new NotImplementedException();
        }

        // TODO getrmscatlookup (MasterService.getrmscatlookup in MasterService.cs)
        public clsZipFile getrmscatlookup(rmscatlookup rmscat, out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getrmschildcat (MasterService.getrmschildcat in MasterService.cs)
        public clsZipFile getrmschildcat()
        {
            throw new NotImplementedException();
        }

        // TODO insertfiledirect (MasterService.insertfiledirect in MasterService.cs)
        public string insertfiledirect(filedirectory filedirec, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO insertfilefetch (MasterService.insertfilefetch in MasterService.cs)
        public clsZipFile insertfilefetch(double lnRecNo, string tcCalledfor, out string[] RoleButton, string CurrCRUDState)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO setTerm (MasterService.setTerm in MasterService.cs)
        public string setTerm(TerminalEntity o, string tcUseraction, string tcoptname, generalsplitmodify splitmodify, LoginMessageMaster _LoginMessageMaster)
        {
            throw new NotImplementedException();
        }

        // TODO setrmscatlookup (MasterService.setrmscatlookup in MasterService.cs)
        public string setrmscatlookup(rmscatlookup rmscat, string tcUseraction, List<rmscatlookup> listselected)
        {
            throw new NotImplementedException();
        }

        // TODO setrmschildcat (MasterService.setrmschildcat in MasterService.cs)
        public string setrmschildcat(rmschildcat rmschild, string tcUseraction)
        {
            throw new NotImplementedException();
        }
    }
}
