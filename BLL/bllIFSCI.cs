using System;
using Model;

namespace BLL.SystemSupport.ExportData
{
    public class bllIFSCI : bllBase
    {
        public bllIFSCI(modUser user) : base(user)
        {
        }

        /// <summary>The clients of the selection (comma-separated codes, blank: all) opened and/or modified between the dates, as
        /// the two switches ask (neither: all), with their default bank account, written to IFSCI.csv.</summary>
        public clsZipFile getIFSCI(string tcSelectionCriteria, bool tlOpeningDate, bool tlModifiedDate, DateTime tdStartdate, DateTime tdEnddate)
        {
            return WriteReportFile(GetDataTable(@"select c.clientcode, c.clientname, c.pan, b.bankcode, b.accountno, b.ifsccode, c.createddate, c.modifieddate
  from clientmaster c left join clientbankaccount b on b.firmnumber = c.firmnumber and b.clientcode = c.clientcode and b.isdefault
 where c.firmnumber = :firm and (:sel = '' or c.clientcode = any(string_to_array(:sel, ',')))
   and (not :open and not :mod or :open and c.createddate between :sd and :ed or :mod and c.modifieddate between :sd and :ed) order by 1",
                Param(":firm", User.FirmNumber), Param(":sel", (tcSelectionCriteria ?? "").Replace(" ", "")), Param(":open", tlOpeningDate), Param(":mod", tlModifiedDate),
                Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date)), "IFSCI.csv", "IFSCI.csv", "");
        }
    }
}
