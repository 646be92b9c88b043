using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllCodeChange : bllBase
    {
        public bllCodeChange(modUser user) : base(user)
        {
        }

        /// <summary>The tables whose key holds the firm and client code: those a code change moves the client's rows in.</summary>
        public clsZipFile GetCodeChangeConstraints()
        {
            return ToZipFile(KeyedTables());
        }

        DataTable KeyedTables()
        {
            return GetDataTable("select k.table_name from information_schema.key_column_usage k join information_schema.table_constraints t using (constraint_schema, constraint_name) " +
                "where t.constraint_type = 'PRIMARY KEY' and k.column_name in ('firmnumber', 'clientcode') and k.table_schema = any(current_schemas(false)) " +
                "group by k.table_name having count(*) = 2 order by 1");
        }

        /// <summary>Moves the client to the new code in every keyed table at once, when the old code is in clientmaster and the new one is not.</summary>
        public string GetCodeChangeUpdate(ModClientCodeChange vCodeChangeParam, string OptionName)
        {
            string oldCode = vCodeChangeParam.OldClientCode, newCode = vCodeChangeParam.NewClientCode;
            DataRow held = GetDataTable("select count(*) filter (where clientcode = :old) as old, count(*) filter (where clientcode = :new) as new from clientmaster where firmnumber = :firm",
                Param(":firm", User.FirmNumber), Param(":old", oldCode ?? ""), Param(":new", newCode ?? "")).Rows[0];
            if (Convert.ToInt32(held["old"]) == 0)
                return "Client " + oldCode + " not found";
            if (Convert.ToInt32(held["new"]) > 0 || string.IsNullOrWhiteSpace(newCode))
                return "Client " + newCode + " already exists";
            string[] tables = KeyedTables().Rows.Cast<DataRow>().Select(r => (string)r[0]).ToArray();
            int rows = ExecuteNonQuery(string.Concat(tables.Select(t => "update " + t + " set clientcode = :new where firmnumber = :firm and clientcode = :old;")),
                Param(":firm", User.FirmNumber), Param(":old", oldCode), Param(":new", newCode));
            return "Client " + oldCode + " changed to " + newCode + ": " + rows + " row(s) in " + tables.Length + " table(s)";
        }

        // TODO CheckActiveBranch (MasterService.CheckActiveBranch in MasterService.8.svc.cs)
        public string CheckActiveBranch(string lcBranchCode)
        {
            throw new NotImplementedException();
        }

        // TODO FillBranchLookup (MasterService.FillBranchLookup in MasterService.8.svc.cs)
        public clsZipFile FillBranchLookup()
        {
            throw new NotImplementedException();
        }

        // TODO GetDetailsfromImport (MasterService.GetDetailsfromImp in MasterService.8.svc.cs)
        public clsZipFile GetDetailsfromImport(string OptionName, List<ModClientCodeChange> lstClientcode)
        {
            throw new NotImplementedException();
        }

        // TODO GetDetailsfromtblbrchreq (MasterService.GetDetailsfromtbl in MasterService.8.svc.cs)
        public clsZipFile GetDetailsfromtblbrchreq(DateTime ldStartDate, DateTime ldEndDate, string OptionName)
        {
            throw new NotImplementedException();
        }

        // TODO InsertCodeChange (MasterService.InsertCodeChange in MasterService.8.svc.cs)
        public clsZipFile InsertCodeChange(string FileName, string optionName)
        {
            throw new NotImplementedException();
        }

        // TODO RoleCheck (MasterService.RoleCheck in MasterService.8.svc.cs)
        public string[] RoleCheck(out string[] RoleButton, string OptionName)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SearchAccountTable (MasterService.SearchAccountTable in MasterService.8.svc.cs)
        public clsZipFile SearchAccountTable(string lcSearchstring, string lcSubString)
        {
            throw new NotImplementedException();
        }

        // TODO getScripCode (MasterService.getScripCode in MasterService.8.svc.cs)
        public clsZipFile getScripCode(string tcSubString)
        {
            throw new NotImplementedException();
        }
    }
}
