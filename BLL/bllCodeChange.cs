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

        /// <summary>Moves the client to the new code in every table of the firm's client codes at once, when the old code is in clientmaster and the new one is not.</summary>
        public string GetCodeChangeUpdate(ModClientCodeChange vCodeChangeParam, string OptionName)
        {
            string oldCode = vCodeChangeParam.OldClientCode, newCode = vCodeChangeParam.NewClientCode;
            DataRow held = GetDataTable("select count(*) filter (where clientcode = :old) as old, count(*) filter (where clientcode = :new) as new from clientmaster where firmnumber = :firm",
                Param(":firm", User.FirmNumber), Param(":old", oldCode ?? ""), Param(":new", newCode ?? "")).Rows[0];
            if (Convert.ToInt32(held["old"]) == 0)
                return "Client " + oldCode + " not found";
            if (Convert.ToInt32(held["new"]) > 0 || string.IsNullOrWhiteSpace(newCode))
                return "Client " + newCode + " already exists";
            string[] tables = GetDataTable("select c.table_name from information_schema.columns c join information_schema.tables t using (table_schema, table_name) where t.table_type = 'BASE TABLE' " +
                "and c.column_name in ('firmnumber', 'clientcode') and c.table_schema = any(current_schemas(false)) group by c.table_name having count(*) = 2 order by 1").Rows.Cast<DataRow>().Select(r => (string)r[0]).ToArray();
            int rows = ExecuteNonQuery(string.Concat(tables.Select(t => "update " + t + " set clientcode = :new where firmnumber = :firm and clientcode = :old;")) +
                "update fiiconfformat set owncode = :new where firmnumber = :firm and owncode = :old; update brokeragerate set code = :new where firmnumber = :firm and code = :old and kind <> 'T'; " +
                "update directclientmaster set mainclientcode = :new where firmnumber = :firm and mainclientcode = :old;",
                Param(":firm", User.FirmNumber), Param(":old", oldCode), Param(":new", newCode));
            return "Client " + oldCode + " changed to " + newCode + ": " + rows + " row(s) in " + tables.Length + " table(s)";
        }

        /// <summary>"" when the branch is in branchmaster and not closed (branchclosure), else why not.</summary>
        public string CheckActiveBranch(string lcBranchCode)
        {
            DataTable branch = GetDataTable("select c.closedon from branchmaster b left join branchclosure c using (firmnumber, branchcode) where b.firmnumber = :firm and b.branchcode = :branch",
                Param(":firm", User.FirmNumber), Param(":branch", lcBranchCode ?? ""));
            if (branch.Rows.Count == 0)
                return "Branch " + lcBranchCode + " not found";
            object closed = branch.Rows[0][0];
            return closed is DateTime && (DateTime)closed <= DateTime.Today ? "Branch " + lcBranchCode + " is inactive since " + ((DateTime)closed).ToString("dd/MM/yyyy") : "";
        }

        public clsZipFile FillBranchLookup()
        {
            return ToZipFile(GetDataTable("select b.branchcode, b.branchname from branchmaster b left join branchclosure c using (firmnumber, branchcode) " +
                "where b.firmnumber = :firm and (c.closedon is null or c.closedon > current_date) order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Each listed change with the old code's client (null name when clientmaster lacks it) and whether the new code is taken.</summary>
        public clsZipFile GetDetailsfromImport(string OptionName, List<ModClientCodeChange> lstClientcode)
        {
            var changes = lstClientcode ?? new List<ModClientCodeChange>();
            return ToZipFile(GetDataTable("select o as oldclientcode, n as newclientcode, c.clientname, c.branchcode, c.familycode, " +
                "exists (select 1 from clientmaster x where x.firmnumber = :firm and x.clientcode = n) as newcodetaken " +
                "from unnest(:olds, :news) with ordinality as t(o, n, i) left join clientmaster c on c.firmnumber = :firm and c.clientcode = o order by i",
                Param(":firm", User.FirmNumber), Param(":olds", changes.Select(c => c.OldClientCode ?? "").ToArray()), Param(":news", changes.Select(c => c.NewClientCode ?? "").ToArray())));
        }

        /// <summary>The branches' requests of the option made between the dates, with the client's present name.</summary>
        public clsZipFile GetDetailsfromtblbrchreq(DateTime ldStartDate, DateTime ldEndDate, string OptionName)
        {
            return ToZipFile(GetDataTable("select r.requestdate, r.branchcode, r.oldclientcode, c.clientname, r.newclientcode from branchcoderequest r " +
                "left join clientmaster c on c.firmnumber = r.firmnumber and c.clientcode = r.oldclientcode " +
                "where r.firmnumber = :firm and r.optionname = :opt and r.requestdate between :start and :end order by 1, 3",
                Param(":firm", User.FirmNumber), Param(":opt", OptionName ?? ""), Param(":start", ldStartDate.Date), Param(":end", ldEndDate.Date)));
        }

        /// <summary>Applies each old|new line of the file as GetCodeChangeUpdate does; one result row a line.</summary>
        public clsZipFile InsertCodeChange(string FileName, string optionName)
        {
            var result = new DataTable("Table");
            result.Columns.Add("oldclientcode");
            result.Columns.Add("newclientcode");
            result.Columns.Add("result");
            foreach (string[] line in ReadUpload(FileName))
            {
                var change = new ModClientCodeChange { OldClientCode = line[0].Trim(), NewClientCode = line.Length > 1 ? line[1].Trim() : "" };
                result.Rows.Add(change.OldClientCode, change.NewClientCode, GetCodeChangeUpdate(change, optionName));
            }
            return ToZipFile(result);
        }

        /// <summary>The user's View, Add, Edit and Delete rights on the option as True/False; RoleButton the buttons allowed.</summary>
        public string[] RoleCheck(out string[] RoleButton, string OptionName)
        {
            string[] buttons = RoleButton = RoleButtons(OptionName);
            return new[] { "View", "Add", "Edit", "Delete" }.Select(b => buttons.Contains(b).ToString()).ToArray();
        }

        /// <summary>Clients whose name (lcSearchstring starting with N) or else code holds lcSubString.</summary>
        public clsZipFile SearchAccountTable(string lcSearchstring, string lcSubString)
        {
            bool byName = (lcSearchstring ?? "").Trim().StartsWith("N", StringComparison.OrdinalIgnoreCase);
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode from clientmaster where firmnumber = :firm and " +
                (byName ? "clientname" : "clientcode") + " ilike '%' || :sub || '%' order by 1", Param(":firm", User.FirmNumber), Param(":sub", lcSubString ?? "")));
        }

        public clsZipFile getScripCode(string tcSubString)
        {
            return ToZipFile(GetDataTable("select scripcode, scripname, isin, exchangecode from scripmaster where scripcode || ' ' || scripname ilike '%' || :sub || '%' order by 1",
                Param(":sub", tcSubString ?? "")));
        }

        /// <summary>GetCodeChangeUpdate as a job: the old code (value1) to the new one (value2) under the option (value3).</summary>
        public string CodeChange(string value1, string value2, string value3)
        {
            return GetCodeChangeUpdate(new ModClientCodeChange { OldClientCode = value1, NewClientCode = value2 }, value3);
        }
    }
}
