using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllPSGLInterface : bllBase
    {
        public bllPSGLInterface(modUser modUser) : base(modUser)
        {
        }

        /// <summary>The firm's PSGL interface runs (psglinterfacerun); with tcDateCheck Y, 1 or true only those whose period holds the date.</summary>
        public clsZipFile getPSGLDetails(string tcDateCheck, DateTime tdTransactionDate)
        {
            return ToZipFile(GetDataTable(@"select runid, fromdate, todate, filename, totalrows, sendemaildet, runby, runon from psglinterfacerun
 where :firm = any(string_to_array(firmnumber, ',')) and (:chk = 0 or :dt between fromdate and todate) order by runid",
                Param(":firm", User.FirmNumber), Param(":chk", new[] { "Y", "1", "TRUE" }.Contains((tcDateCheck ?? "").Trim().ToUpper()) ? 1 : 0), Param(":dt", tdTransactionDate.Date)));
        }
    }
}
