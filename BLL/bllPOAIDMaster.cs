using System;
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
            RoleButton = RoleButtons(tcOptionType ?? "Sub Product Master");
            return PagedLoad(GetDataTable("select s.productcode, p.productname, s.subproductcode, s.subproductname from subproductmaster s left join productmaster p using (productcode) " +
                "where s.firmnumber = :firm order by 1, 3", Param(":firm", User?.FirmNumber)), RecordNum, AllRecords, out count);
        }

        // TODO GetPOAIDDetails (MasterService.GetPOAIDDetails in MasterService.8.svc.cs)
        public string GetPOAIDDetails(POAIDMasterEntity vPOAIdParam, string UserAction, string OptionType)
        {
            throw new NotImplementedException();
        }

        // TODO GetPOAIdMaster (MasterService.getPOAIDMaster in MasterService.8.svc.cs)
        public clsZipFile GetPOAIdMaster(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getPOAIdDosFile (MasterService.getPOAIDDosFile in MasterService.8.svc.cs)
        public clsZipFile getPOAIdDosFile(string tcOutputFileName, string tcAction, int tnNoOfCopies, string tcCompnayName)
        {
            throw new NotImplementedException();
        }
    }
}
