using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllOpeningStock : bllBase
    {
        public bllOpeningStock(modUser user) : base(user)
        {
        }

        // TODO CheckRoleOpeningBooks (MasterService.CheckRoleOpeningBooks in DayToDayService.5.svc.cs)
        public string CheckRoleOpeningBooks(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO SearchCashCompanyMaster (MasterService.SearchCashCompanyMaster in DayToDayService.5.svc.cs)
        public clsZipFile SearchCashCompanyMaster(string lcSubString)
        {
            throw new NotImplementedException();
        }

        // TODO getOpeningStockdetails (MasterService.getOpeningStockdetails in DayToDayService.5.svc.cs)
        public clsZipFile getOpeningStockdetails(modOpeningStockparam param)
        {
            throw new NotImplementedException();
        }

        // TODO saveClextraholding (MasterService.saveClextraholding in DayToDayService.6.svc.cs)
        public string saveClextraholding(List<modClextraholdings> listdeleteditems, List<modClextraholdings> listclextraholding, modOpeningStockparam param)
        {
            throw new NotImplementedException();
        }

        // TODO savePortfolio (MasterService.savePortfolio in DayToDayService.5.svc.cs)
        public string savePortfolio(List<modOpeningStock> listdeleteditems, List<modOpeningStock> listscrip, modOpeningStockparam param)
        {
            throw new NotImplementedException();
        }
    }
}
