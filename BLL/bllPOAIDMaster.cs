using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllPOAIDMaster : bllBase
    {
        public bllPOAIDMaster(modUser user) : base(user)
        {
        }

        /// <summary>Adds ('A', under a product of productmaster), changes ('E') or deletes ('D') one of the firm's sub-products.</summary>
        public string GetSubProductDetails(SubProductMasterSC vSubProductParam, string UserAction)
        {
            char action = UserActionOf(UserAction);
            if (action == ' ')
                return "Unknown action " + UserAction;
            int rows = ExecuteNonQuery(action == 'A' ? "insert into subproductmaster select :firm, productcode, :code, :name from productmaster where productcode = :product on conflict do nothing"
                : action == 'E' ? "update subproductmaster set subproductname = :name where firmnumber = :firm and productcode = :product and subproductcode = :code"
                : "delete from subproductmaster where firmnumber = :firm and productcode = :product and subproductcode = :code",
                Param(":firm", User?.FirmNumber), Param(":product", vSubProductParam.ProductCode), Param(":code", vSubProductParam.SubProductCode), Param(":name", vSubProductParam.SubProductName));
            return rows + " sub-product(s) " + "added changed deleted".Split()["AED".IndexOf(action)];
        }

        public clsZipFile GetSubProductMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Sub Product Master");
            return PagedLoad(GetDataTable("select s.productcode, p.productname, s.subproductcode, s.subproductname from subproductmaster s left join productmaster p using (productcode) " +
                "where s.firmnumber = :firm order by 1, 3", Param(":firm", User?.FirmNumber)), RecordNum, AllRecords, out count);
        }

        /// <summary>Adds, changes or deletes (by UserAction) a POA ID kept for OptionType.</summary>
        public string GetPOAIDDetails(POAIDMasterEntity vPOAIdParam, string UserAction, string OptionType)
        {
            return SaveByAction("POA ID " + vPOAIdParam.PoaId, UserAction,
                "insert into poaidmaster values (:firm, :opt, :id, :name) on conflict do nothing",
                "update poaidmaster set poaname = :name where firmnumber = :firm and optiontype = :opt and poaid = :id",
                "delete from poaidmaster where firmnumber = :firm and optiontype = :opt and poaid = :id",
                Param(":firm", User?.FirmNumber), Param(":opt", OptionType ?? ""), Param(":id", vPOAIdParam.PoaId), Param(":name", vPOAIdParam.PoaName));
        }

        DataTable PoaIds(string optionType)
        {
            return GetDataTable("select poaid, poaname, optiontype from poaidmaster where firmnumber = :firm and optiontype = coalesce(:opt, optiontype) order by 1",
                Param(":firm", User?.FirmNumber), Param(":opt", optionType));
        }

        /// <summary>The POA IDs kept for tcOptionType (all when it is null).</summary>
        public clsZipFile GetPOAIdMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "POA ID Master");
            return PagedLoad(PoaIds(tcOptionType), RecordNum, AllRecords, out count);
        }

        /// <summary>
        /// Writes the POA IDs as a text report into the download folder (POAIDMaster.txt when no name is given), tnNoOfCopies times over:
        /// each copy the company name, the title (with tcAction), then a line poaid|poaname|optiontype per ID. Null when there are none.
        /// </summary>
        public clsZipFile getPOAIdDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            DataTable rows = PoaIds(null);
            if (rows.Rows.Count == 0)
                return null;
            var copy = new List<string> { tcCompnayName, ("POA ID Master " + tcAction).Trim(), "" };
            copy.AddRange(rows.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
            string fileName = SafeFileName(tcOutputFileName, "POAIDMaster.txt");
            File.WriteAllLines(getDownloadPath(fileName), Enumerable.Repeat(copy, Math.Max(tnNoOfCopies, 1)).SelectMany(c => c.Concat(new[] { "" })));
            return new clsZipFile { ZipName = fileName };
        }
    }
}
