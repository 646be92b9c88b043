/*
 * Keeps two kinds of rows in globaloffset, G for global offsets and H for HRT entries, keyed by
 * firm, kind and order preference. Each public load and save pair passes its kind and screen name
 * to the private Load and Save, so both kinds share paging, role buttons and statements. The class
 * also checks a new offset, searches offset accounts, and works out how much of one exchange's
 * debit each client can set off against another's credit.
 */
using Model;

namespace BLL
{
    /// <summary>Global offsets (kind G) and HRT entries (kind H), kept alike in globaloffset.</summary>
    public class BLLGlobaloffset : bllBase
    {
        public BLLGlobaloffset(modUser user) : base(user)
        {
        }

        public clsZipFile getHRTEntryDetails(int? vRecordnumber, bool AllRecords, out int vCount, out string[] RoleButton)
        {
            // recordNumber and AllRecords go to PagedLoad, which sets vCount.
            return Load("H", "HRT Entry", vRecordnumber, AllRecords, out vCount, out RoleButton);
        }

        public string UpdateHRTEntryDetails(GlobalOffsetMasterParam vGlobalOffsetMaster, string useraction)
        {
            return Save("H", "HRT entry ", vGlobalOffsetMaster, useraction);
        }

        /// <summary>One row: how many global offsets hold the order of preference (ordertaken) or the exchange pair (pairtaken), and whether the offset account exists.</summary>
        public clsZipFile GetDataValidtion(int lnOrderPreference, string lcFirstExchange, string lcSecondExchange, string lcOffsetAc)
        {
            // Only kind G rows are counted, so an ordertaken above 0 means the preference is
            // taken. accountfound tests setupaccounts on its own.
            return ToZipFile(GetDataTable(@"select count(*) filter (where orderpreference = :ord) ordertaken, count(*) filter (where firstexchange = :ex1 and secondexchange = :ex2) pairtaken,
 exists (select 1 from setupaccounts where firmnumber = :firm and accountcode = :ac) accountfound from globaloffset where firmnumber = :firm and kind = 'G'",
                Param(":firm", User?.FirmNumber), Param(":ord", lnOrderPreference), Param(":ex1", lcFirstExchange ?? ""), Param(":ex2", lcSecondExchange ?? ""), Param(":ac", lcOffsetAc ?? "")));
        }

        public clsZipFile GetGlobaloffset(int? vRecordnumber, bool AllRecords, out int vCount, out string[] RoleButton)
        {
            return Load("G", "Global Offset Master", vRecordnumber, AllRecords, out vCount, out RoleButton);
        }

        public string UpdateGlobaloffsetMaster(GlobalOffsetMasterParam vGlobalOffsetMaster, string useraction)
        {
            return Save("G", "Global offset ", vGlobalOffsetMaster, useraction);
        }

        /// <summary>The firm's accounts whose code or name holds the text.</summary>
        public clsZipFile GetGlobalOffsetAccCriteria(string searchCriteria)
        {
            // Code and name are joined with a space, so the text can match either one or run
            // across both. A null name counts as "".
            return ToZipFile(GetDataTable("select accountcode, accountname from setupaccounts where firmnumber = :firm and accountcode || ' ' || coalesce(accountname, '') ilike '%' || :text || '%' order by 1",
                Param(":firm", User?.FirmNumber), Param(":text", searchCriteria ?? "")));
        }

        /// <summary>The firm's accounts whose code starts with lcOffsetac and whose name holds lcSubString.</summary>
        public clsZipFile getOffSetAccDetails(string lcOffsetac, string lcSubString)
        {
            // Both patterns empty match every account.
            return ToZipFile(GetDataTable("select accountcode, accountname from setupaccounts where firmnumber = :firm and accountcode ilike :main || '%' and coalesce(accountname, '') ilike '%' || :sub || '%' order by 1",
                Param(":firm", User?.FirmNumber), Param(":main", lcOffsetac ?? ""), Param(":sub", lcSubString ?? "")));
        }

        /// <summary>By global offset: each client's debit balance in the first exchange, its credit in the second, and the amount the one sets off of the other.</summary>
        public clsZipFile getOffsetDrCr()
        {
            // b sums the ledger per client and exchange, positive meaning debit and negative
            // credit. A client needs a positive first-exchange balance and a negative
            // second-exchange balance. A debit of 500 and a balance of -300 give a credit of 300
            // and an offset of 300.
            return ToZipFile(GetDataTable(@"with b as (select clientcode, exchangecode, sum(amount) balance from ledger where firmnumber = :firm group by 1, 2)
select g.orderpreference, d.clientcode, c.clientname, g.firstexchange, d.balance debit, g.secondexchange, -r.balance credit, least(d.balance, -r.balance) offsetamount, g.offsetac
 from globaloffset g join b d on d.exchangecode = g.firstexchange and d.balance > 0 join b r on r.clientcode = d.clientcode and r.exchangecode = g.secondexchange and r.balance < 0
 left join clientmaster c on c.firmnumber = g.firmnumber and c.clientcode = d.clientcode where g.firmnumber = :firm and g.kind = 'G' order by 1, 2", Param(":firm", User?.FirmNumber)));
        }

        clsZipFile Load(string kind, string screen, int? recordNumber, bool allRecords, out int count, out string[] roleButton)
        {
            // The role buttons are looked up by screen name.
            roleButton = RoleButtons(screen);
            // The left join keeps rows whose offset account is missing, with a null accountname.
            return PagedLoad(GetDataTable("select orderpreference, firstexchange, secondexchange, offsetac, a.accountname from globaloffset g left join setupaccounts a on a.firmnumber = g.firmnumber " +
                "and a.accountcode = g.offsetac where g.firmnumber = :firm and kind = :kind order by 1", Param(":firm", User?.FirmNumber), Param(":kind", kind)), recordNumber, allRecords, out count);
        }

        string Save(string kind, string what, GlobalOffsetMasterParam o, string userAction)
        {
            // The label is what plus the preference, e.g. "Global offset 3". The update and delete
            // match on firm, kind and preference. The insert leaves an existing preference as it
            // was.
            return SaveByAction(what + o.OrderPreference, userAction, "insert into globaloffset values (:firm, :kind, :ord, :ex1, :ex2, :ac) on conflict do nothing",
                "update globaloffset set firstexchange = :ex1, secondexchange = :ex2, offsetac = :ac where firmnumber = :firm and kind = :kind and orderpreference = :ord",
                "delete from globaloffset where firmnumber = :firm and kind = :kind and orderpreference = :ord", Param(":firm", User?.FirmNumber), Param(":kind", kind),
                Param(":ord", o.OrderPreference), Param(":ex1", o.FirstExchange ?? ""), Param(":ex2", o.SecondExchange ?? ""), Param(":ac", o.OffsetAc));
        }
    }
}
