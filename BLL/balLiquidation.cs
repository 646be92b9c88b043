using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class balLiquidation : bllBase
    {
        public balLiquidation(modUser user) : base(user)
        {
        }

        /// <summary>The letter's detail lines that start on the date, for the user state.</summary>
        public clsZipFile GetLiqLetterExtraDetails(DateTime tdStartDate, string tcLetterName, string tcUserState)
        {
            return ToZipFile(GetDataTable("select lineno, detail from liqletterdetail where firmnumber = :firm and lettername = :letter and startdate = cast(:d as date) and userstate = :state order by lineno",
                Param(":firm", User.FirmNumber), Param(":letter", tcLetterName ?? ""), Param(":d", tdStartDate), Param(":state", tcUserState ?? "")));
        }

        // TODO DeleteFooterDetail (MasterService.DeleteFooterDetail in DayToDayService.cs)
        public string DeleteFooterDetail(string lcLayoutCode)
        {
            throw new NotImplementedException();
        }

        // TODO GetFooterDetail (MasterService.GetFooterDetail in DayToDayService.cs)
        public clsZipFile GetFooterDetail(string lcLayoutCode)
        {
            throw new NotImplementedException();
        }

        // TODO GetLayoutName (MasterService.GetLayoutName in DayToDayService.cs)
        public clsZipFile GetLayoutName()
        {
            throw new NotImplementedException();
        }

        // TODO GetLiqLayoutDetail (MasterService.GetLiqLayoutDetail in DayToDayService.2.svc.cs)
        public string GetLiqLayoutDetail()
        {
            throw new NotImplementedException();
        }

        // TODO SaveFooterDetail (MasterService.SaveFooterDetail in DayToDayService.cs)
        public string SaveFooterDetail(Liquidation LiquidationSC)
        {
            throw new NotImplementedException();
        }

        // TODO UpdateFooterDetail (MasterService.UpdateFooterDetail in DayToDayService.cs)
        public string UpdateFooterDetail(Liquidation LiquidationSC)
        {
            throw new NotImplementedException();
        }
    }
}
