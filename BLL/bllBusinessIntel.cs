using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllBusinessIntel : bllBase
    {
        public bllBusinessIntel(modUser user) : base(user)
        {
        }

        static bool On(string flag)
        {
            return new[] { "1", "Y", "YES", "TRUE" }.Contains((flag ?? "").Trim().ToUpperInvariant());
        }

        /// <summary>Stock still pledged to the pledgee; empty client or scrip means any; margin-account rows only when asked, and
        /// with clear set only rows with quantity left.</summary>
        DataTable Pledged(string pledge, string client, string scrip, bool margin, bool clear)
        {
            return GetDataTable("select pledgeid, pledgecode, clientcode, scripcode, quantity, marginaccount from pledgestock where firmnumber = :firm and not unmarked " +
                "and pledgecode = :pledge and (clientcode = :client or :client = '') and (scripcode = :scrip or :scrip = '') and (:margin or not marginaccount) " +
                "and (quantity > 0 or not :clear) order by pledgeid", Param(":firm", User?.FirmNumber), Param(":pledge", pledge), Param(":client", client ?? ""),
                Param(":scrip", scrip ?? ""), Param(":margin", margin), Param(":clear", clear));
        }

        /// <summary>Moves each row (PledgeId) to its NewPledgeCode.</summary>
        public string SaveModifyPledgeeCode(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            int rows = lstUnMkPledgeStk.Sum(row => ExecuteNonQuery("update pledgestock set pledgecode = :newcode where firmnumber = :firm and pledgeid = :id",
                Param(":newcode", row.NewPledgeCode), Param(":firm", User?.FirmNumber), Param(":id", row.PledgeId)));
            return rows + " pledge row(s) moved";
        }

        public string SaveUnMarkPledgeStock(List<modUnMkPledgeStk> lstUnMkPledgeStk)
        {
            int rows = lstUnMkPledgeStk.Sum(row => ExecuteNonQuery("update pledgestock set unmarked = true where firmnumber = :firm and pledgeid = :id and not unmarked",
                Param(":firm", User?.FirmNumber), Param(":id", row.PledgeId)));
            return rows + " pledge row(s) unmarked";
        }

        public clsZipFile getUnMarkPledgeStock(string tcPledgeCode, string tcScripCode, string tcincludemarginacc, string tcclearbalance)
        {
            return ToZipFile(Pledged(tcPledgeCode, "", tcScripCode, On(tcincludemarginacc), On(tcclearbalance)));
        }

        /// <summary>The pledged rows of each pledgee (and client and scrip, where given) the list names.</summary>
        public clsZipFile submodifyPledge(List<modUnMkPledgeStk> lstsubmodifypledge)
        {
            var rows = new DataTable();
            foreach (modUnMkPledgeStk row in lstsubmodifypledge)
                rows.Merge(Pledged(row.PledgeCode, row.ClientCode, row.ScripCode, true, false));
            return ToZipFile(rows);
        }

        // TODO GetPledgeDetails (MasterService.GetPledgeDetails in QweryDataService.cs)
        public clsZipFile GetPledgeDetails(DateTime tdHoldingupto, DateTime tdMarketdate, string tcPledgefilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter)
        {
            throw new NotImplementedException();
        }

        // TODO getPledgeDtlsDosfile (MasterService.GetPledgeDetailsDosFile in QweryDataService.cs)
        public clsZipFile getPledgeDtlsDosfile(DateTime tdHoldingupto, DateTime tdMarketdate, string tcPledgefilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, string tcFileName, int tnCopies, string p_OutputType)
        {
            throw new NotImplementedException();
        }
    }
}
