/*
 * Maintains each sub-broker's share per client and exchange, and lists the shares two ways. One
 * list starts from a branch's clients, so clients without a variation appear with empty variation
 * columns. The other lists the variations of the whole firm.
 */
using Model;

namespace BLL
{
    /// <summary>A sub-broker's (remissier's) brokerage share for a client on an exchange.</summary>
    public class bllSubBrokVariation : bllBase
    {
        public bllSubBrokVariation(modUser user) : base(user)
        {
        }

        public string GetSubBrokVarUpdate(SubBrokerageDetailSC vUccParam, string UserAction)
        {
            // The key is firm, sub-broker, client and exchange, so an edit changes only the share
            // percent, and inserting an existing key adds nothing.
            return SaveByAction("Sub-broker variation " + vUccParam.SubBrokerCode + " " + vUccParam.ClientCode + " " + vUccParam.Exchange, UserAction,
                "insert into subbrokvariation values (:firm, :sub, :code, :exch, :share) on conflict do nothing",
                "update subbrokvariation set sharepercent = :share where firmnumber = :firm and subbrokercode = :sub and clientcode = :code and exchange = :exch",
                "delete from subbrokvariation where firmnumber = :firm and subbrokercode = :sub and clientcode = :code and exchange = :exch",
                Param(":firm", User?.FirmNumber), Param(":sub", vUccParam.SubBrokerCode), Param(":code", vUccParam.ClientCode), Param(":exch", vUccParam.Exchange), Param(":share", vUccParam.SharePercent));
        }

        /// <summary>The clients of the branch with their variations, whose name (Criteria "Name") or else code starts with lcFilter.</summary>
        public clsZipFile getSubBrokFillMaster(string Cbranchcode, string lcFilter, string Criteria)
        {
            // A Criteria containing "name" in any case searches the name, and anything else, null
            // included, searches the code. The match is a case-insensitive prefix, and only the
            // column name is written into the text while the filter stays a parameter.
            return ToZipFile(GetDataTable("select c.clientcode, c.clientname, v.subbrokercode, v.exchange, v.sharepercent from clientmaster c left join subbrokvariation v using (firmnumber, clientcode) " +
                "where c.firmnumber = :firm and c.branchcode = :branch and " + ((Criteria ?? "").ToLower().Contains("name") ? "c.clientname" : "c.clientcode") + " ilike :f order by 1, 3, 4",
                Param(":firm", User?.FirmNumber), Param(":branch", Cbranchcode), Param(":f", lcFilter + "%")));
        }

        public clsZipFile getSubBrokMasterDetails()
        {
            return ToZipFile(GetDataTable("select v.subbrokercode, v.clientcode, c.clientname, c.branchcode, v.exchange, v.sharepercent from subbrokvariation v " +
                "left join clientmaster c using (firmnumber, clientcode) where v.firmnumber = :firm order by 1, 2, 5", Param(":firm", User?.FirmNumber)));
        }
    }
}
