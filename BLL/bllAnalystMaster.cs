using System;
using Model;

namespace BLL
{
    /// <summary>Analysts and the scrips each covers: one analystmaster row an analyst's scrip.</summary>
    public class bllAnalystMaster : bllBase
    {
        public bllAnalystMaster(modUser user) : base(user)
        {
        }

        /// <summary>The analysts (with vAnalystCode, that one's row).</summary>
        public clsZipFile GetAnalystMaster(int? vRecordnumber, bool AllRecords, string vAnalystCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Analyst Master");
            return ViewLoad(GetDataTable("select analystcode, min(analystname) as analystname, count(*) as scrips from analystmaster where firmnumber = :firm group by 1 order by 1",
                Param(":firm", User?.FirmNumber)), vRecordnumber, AllRecords, !string.IsNullOrEmpty(vAnalystCode), vAnalystCode, out vCount, out int _);
        }

        /// <summary>The analysts' scrips with their names and calls (with vAnalystCode, that analyst's).</summary>
        public clsZipFile GetScripAnalystMaster(int? vRecordnumber, bool AllRecords, string vAnalystCode, string tcOptionType, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Analyst Master");
            return ViewLoad(GetDataTable("select a.analystcode, a.scripcode, s.scripname, a.calltype, a.buysell, a.stoploss, a.targetprice, a.starttime, a.endtime from analystmaster a " +
                "left join scripmaster s on s.scripcode = a.scripcode where a.firmnumber = :firm order by 1, 2",
                Param(":firm", User?.FirmNumber)), vRecordnumber, AllRecords, !string.IsNullOrEmpty(vAnalystCode), vAnalystCode, out vCount, out int _);
        }

        /// <summary>Adds the analyst's scrip, renames the analyst, or deletes the scrip (all the analyst's when ScripCode is blank), by UserAction; gMessage is the message returned.</summary>
        public string SetAnalystMaster(getAnalystMaster vAnalystParam, string UserAction, out string gMessage)
        {
            getAnalystMaster a = vAnalystParam;
            return gMessage = SaveByAction("Analyst " + a.AnalystCode, UserAction,
                "insert into analystmaster values (:firm, :code, :name, :scrip) on conflict do nothing",
                "update analystmaster set analystname = :name where firmnumber = :firm and analystcode = :code",
                "delete from analystmaster where firmnumber = :firm and analystcode = :code and :scrip in ('', scripcode)",
                Param(":firm", User?.FirmNumber), Param(":code", a.AnalystCode), Param(":name", a.AnalystName), Param(":scrip", a.ScripCode ?? ""));
        }

        /// <summary>Records ('A', the scrip added to the analyst when it is new), changes ('E') or clears ('D') the analyst's call on the scrip, by tcOptionType.</summary>
        public string SetScripAnalyst(string tcOptionType, string tcAnalystcode, string tcScripcode, string tcCalltype, string tcBuysell, double tnStoploss, double tnTargetprice, DateTime tdStarttime, DateTime tdEndttime)
        {
            const string set = "calltype = :call, buysell = :bs, stoploss = :sl, targetprice = :target, starttime = :start, endtime = :end";
            return SaveByAction("Call of " + tcAnalystcode + " on " + tcScripcode, tcOptionType,
                "insert into analystmaster select :firm, :code, (select max(analystname) from analystmaster where firmnumber = :firm and analystcode = :code), :scrip, " +
                ":call, :bs, :sl, :target, :start, :end on conflict (firmnumber, analystcode, scripcode) do update set " + set,
                "update analystmaster set " + set + " where firmnumber = :firm and analystcode = :code and scripcode = :scrip",
                "update analystmaster set calltype = null, buysell = null, stoploss = null, targetprice = null, starttime = null, endtime = null " +
                "where firmnumber = :firm and analystcode = :code and scripcode = :scrip and calltype is not null",
                Param(":firm", User?.FirmNumber), Param(":code", tcAnalystcode), Param(":scrip", tcScripcode), Param(":call", tcCalltype), Param(":bs", tcBuysell),
                Param(":sl", tnStoploss), Param(":target", tnTargetprice), Param(":start", tdStarttime), Param(":end", tdEndttime));
        }
    }
}
