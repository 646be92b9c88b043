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
    }
}
