using System;
using Model;

namespace BLL
{
    public class bllNormalBrokerage : bllBase
    {
        public bllNormalBrokerage(modUser user) : base(user)
        {
        }

        /// <summary>Adds, changes or deletes the firm's client-specific brokerage template by UserAction; any other action prints the templates to lcFile and names it.</summary>
        public string GetClientSpecTempMast(ClientSpecificTemplateMasterSC lstClientSpecTempMastFinal, string UserAction, string tcOptionType, string lcFile)
        {
            var t = lstClientSpecTempMastFinal ?? new ClientSpecificTemplateMasterSC();
            var binds = new[] { Param(":firm", User?.FirmNumber), Param(":code", t.TemplateCode), Param(":name", t.TemplateName), Param(":exch", t.ExchangeCode),
                Param(":perc", t.BrokeragePerc), Param(":min", t.MinBrokerage) };
            char action = UserActionOf(UserAction);
            if (action == ' ')
                return WriteReportFile(GetDataTable("select * from clientspectemplate where firmnumber = :firm order by templatecode", binds[0]), lcFile, "ClientSpecTemplate.csv", null)?.ZipName ?? "";
            string sql = action == 'A' ? "insert into clientspectemplate values (:firm, :code, :name, :exch, :perc, :min)"
                : action == 'E' ? "update clientspectemplate set templatename = :name, exchangecode = :exch, brokerageperc = :perc, minbrokerage = :min where firmnumber = :firm and templatecode = :code"
                : "delete from clientspectemplate where firmnumber = :firm and templatecode = :code";
            int rows = ExecuteNonQuery(sql, action == 'D' ? new[] { binds[0], binds[1] } : binds);
            return rows == 0 ? "No template " + t.TemplateCode : "Template " + t.TemplateCode + (action == 'A' ? " added" : action == 'E' ? " changed" : " deleted");
        }

        // TODO GetDosNormalBrokerage (MasterService.GetDosNormalBrokerage in MasterService.4.svc.cs)
        public clsZipFile GetDosNormalBrokerage(string tcMainstring, string tcfilename, int tncopies, int tnFileType, string tcStartCode, string tcEndCode, string tcOptionType, ref string p_OutputType)
        {
            throw new NotImplementedException();
        }

        // TODO GetNormalBrokerageBrowse (MasterService.GetNormalBrokerageBrowse in MasterService.4.svc.cs)
        public clsZipFile GetNormalBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetNormalBrokerageUpdate (MasterService.GetNormalBrokerageUpdate in MasterService.4.svc.cs)
        public string GetNormalBrokerageUpdate(NormalBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetNormalBrokerageView (MasterService.GetNormalBrokerageView in MasterService.4.svc.cs)
        public clsZipFile GetNormalBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton)
        {
            vCount = default(int);
            vMaxBrok = default(double);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetNormalDeliveryBrokerageBrowse (MasterService.GetNormalDeliveryBrokerageBrowse in MasterService.4.svc.cs)
        public clsZipFile GetNormalDeliveryBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetNormalDeliveryBrokerageUpdate (MasterService.GetNormalDeliveryBrokerageUpdate in MasterService.4.svc.cs)
        public string GetNormalDeliveryBrokerageUpdate(NormalBrokerageParam vNormalBrokerageParam1, DeliveryBrokerageParam vDeliveryBrokerageParam1, NormalBrokerageParam vNormalBrokerageParam2, DeliveryBrokerageParam vDeliveryBrokerageParam2, NormalBrokerageParam vNormalBrokerageParam3, DeliveryBrokerageParam vDeliveryBrokerageParam3, NormalBrokerageParam vNormalBrokerageParam4, NormalBrokerageParam vNormalBrokerageParam5, NormalBrokerageParam vNormalBrokerageParam6, string UserAction, string tcOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetNormalDeliveryBrokerageView (MasterService.GetNormalDeliveryBrokerageView in MasterService.4.svc.cs)
        public clsZipFile GetNormalDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            vCount = default(int);
            vMaxBrok = default(double);
            RoleButton = default(string[]);
            RoleButton2 = default(string[]);
            RoleButton3 = default(string[]);
            RoleButton4 = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetSourceNormalDeliveryBrokerageBrowse (MasterService.GetSourceNormalDeliveryBrokerageBrowse in MasterService.4.svc.cs)
        public clsZipFile GetSourceNormalDeliveryBrokerageBrowse(int tnAngelSelection, string tcMainstring, string tcSubstring, string tcOptionType, string tcCalledFor, ref string p_Error)
        {
            throw new NotImplementedException();
        }

        // TODO GetSourceNormalDeliveryBrokerageUpdate (MasterService.GetSourceNormalDeliveryBrokerageUpdate in MasterService.4.svc.cs)
        public string GetSourceNormalDeliveryBrokerageUpdate(SourceNormalBrokerageParam vSourceNormalBrokerageParam1, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam1, SourceNormalBrokerageParam vSourceNormalBrokerageParam2, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam2, SourceNormalBrokerageParam vSourceNormalBrokerageParam3, SourceDeliveryBrokerageParam vSourceDeliveryBrokerageParam3, SourceNormalBrokerageParam vSourceNormalBrokerageParam4, SourceNormalBrokerageParam vSourceNormalBrokerageParam5, SourceNormalBrokerageParam vSourceNormalBrokerageParam6, string UserAction, string tcOptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetSourceNormalDeliveryBrokerageView (MasterService.GetSourceNormalDeliveryBrokerageView in MasterService.4.svc.cs)
        public clsZipFile GetSourceNormalDeliveryBrokerageView(int? vRecordnumber, bool AllRecords, bool SearchRecord, string lcOownCode, string lcDevice, string lcOptionType, string lcCalledFor, out int vCount, out double vMaxBrok, out string[] RoleButton, out string[] RoleButton2, out string[] RoleButton3, out string[] RoleButton4)
        {
            vCount = default(int);
            vMaxBrok = default(double);
            RoleButton = default(string[]);
            RoleButton2 = default(string[]);
            RoleButton3 = default(string[]);
            RoleButton4 = default(string[]);
            throw new NotImplementedException();
        }

        // TODO GetSqOffAddBrokerageUpdate (MasterService.GetSqOffAddBrokerageUpdate in MasterService.4.svc.cs)
        public string GetSqOffAddBrokerageUpdate(SqOffAddBrokerageParam vNormalBrokerageParam, string UserAction, string tcOptionType)
        {
            throw new NotImplementedException();
        }
    }
}
