/*
 * Saves and lists delivery rules per firm. A rule is keyed by firm, family flag and code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class RulesToDeliverbl : bllBase
    {
        public RulesToDeliverbl(modUser modUser) : base(modUser)
        {
        }

        public string InsertRulesToDeliver(DeliveryContract mDeliveryContract, string FirmNumber)
        {
            // Saving an existing key only replaces deliverto. The insert has no column list, so
            // the values must follow the table's column order.
            ExecuteNonQuery(@"insert into rulestodeliver values (:firm, :fam, :code, :to)
 on conflict (firmnumber, isfamily, code) do update set deliverto = excluded.deliverto",
                Param(":firm", FirmNumber), Param(":fam", mDeliveryContract.IsFamily), Param(":code", mDeliveryContract.Code), Param(":to", mDeliveryContract.DeliverTo));
            return "Rule saved.";
        }

        public clsZipFile GetRules(string datastring, string uid, string pass, string Firmnumber)
        {
            // Login comes first; the rules are ordered by family flag and then code.
            UseLogin(uid, pass, datastring);
            return ToZipFile(GetDataTable("select * from rulestodeliver where firmnumber = :firm order by isfamily, code", Param(":firm", Firmnumber)));
        }
    }
}
