/*
 * Serves the firm's cash company master table: a filtered lookup, changes by user action, a paged
 * view and a print file. Every query starts from Columns and is limited to User?.FirmNumber.
 * Companies and the print query add their own conditions after it.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllCashCompanyMaster : bllBase
    {
        /// <summary>
        /// Ends inside the where clause, so each query that uses it must go on with " and ..." and
        /// bind :firm.
        /// </summary>
        const string Columns = "select companycode, companyname, city from cashcompanymaster where firmnumber = :firm";

        public bllCashCompanyMaster(modUser user) : base(user)
        {
        }

        /// <summary>The firm's companies whose code and name, joined by a space, hold both strings.</summary>
        DataTable Companies(string main = "", string sub = "")
        {
            // Both strings are searched anywhere in "code name", case-insensitively, with a null
            // name read as empty, so "" matches every row; e.g. code "C1" and name "Alpha Co" give
            // "C1 Alpha Co", which main "1 al" matches.
            return GetDataTable(Columns + " and companycode || ' ' || coalesce(companyname, '') ilike '%' || :main || '%' and companycode || ' ' || coalesce(companyname, '') ilike '%' || :sub || '%' order by companycode",
                Param(":firm", User?.FirmNumber), Param(":main", main ?? ""), Param(":sub", sub ?? ""));
        }

        public clsZipFile GetCashCompanyMasterDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Cash Company Master");
            return ToZipFile(Companies());
        }

        public string GetCashCompanyMasterUpdate(CashCompanyMasterParam vCashCompanyMasterParam, string UserAction)
        {
            // The insert does nothing on a conflict, so it leaves an existing company as it is.
            return SaveByAction("Company " + vCashCompanyMasterParam.CompanyCode, UserAction,
                "insert into cashcompanymaster values (:firm, :code, :name, :city) on conflict do nothing",
                "update cashcompanymaster set companyname = :name, city = :city where firmnumber = :firm and companycode = :code",
                "delete from cashcompanymaster where firmnumber = :firm and companycode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", vCashCompanyMasterParam.CompanyCode), Param(":name", vCashCompanyMasterParam.CompanyName), Param(":city", vCashCompanyMasterParam.City));
        }

        public clsZipFile GetCashCompanyMasterView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string tcOptionType, out int SearchRecNo)
        {
            return ViewLoad(Companies(), vRecordnumber, AllRecords, SearchRecord, lcOownCode, out vCount, out SearchRecNo);
        }

        /// <summary>Print file of the companies holding lcMainString whose code is from lcStartCode to lcEndCode and name from lcStartName to lcEndName
        /// (a blank bound is open; a name bound compares as many letters as it has), ordered by name when tcOrderBy names it, else by code.
        /// tnFileType 2 writes XML, else CSV; p_OutputType says which.</summary>
        public clsZipFile GetDosCashCompanyMaster(string lcMainString, string tcfilename, int tncopies, int tnFileType, string tcFirmname, string tcOrderBy, string lcStartCode, string lcEndCode, string lcStartName, string lcEndName, out string p_OutputType)
        {
            // The upper name bound compares only as many leading letters as it has: n2 "B" keeps
            // "Bravo", since left("Bravo", 1) is "B". The lower bound compares the whole name. An
            // order text holding "name" sorts by name and then code; any other text sorts by code.
            DataTable rows = GetDataTable(Columns + @" and companycode || ' ' || coalesce(companyname, '') ilike '%' || :main || '%'
   and (:c1 = '' or companycode >= :c1) and (:c2 = '' or companycode <= :c2)
   and (:n1 = '' or upper(companyname) >= upper(:n1)) and (:n2 = '' or upper(left(companyname, length(:n2))) <= upper(:n2))
 order by case when :o ilike '%name%' then companyname else companycode end, companycode",
                Param(":firm", User?.FirmNumber), Param(":main", lcMainString ?? ""), Param(":c1", lcStartCode ?? ""), Param(":c2", lcEndCode ?? ""),
                Param(":n1", lcStartName ?? ""), Param(":n2", lcEndName ?? ""), Param(":o", tcOrderBy ?? ""));
            return PrintFile(rows, tcfilename, tnFileType, "CashCompanyMaster", "Code,Company,City", out p_OutputType, tcFirmname, tncopies);
        }

        public clsZipFile SearchCashCompanyMaster(string lcSearchstring, string lcSubString)
        {
            return ToZipFile(Companies(lcSearchstring, lcSubString));
        }
    }
}
