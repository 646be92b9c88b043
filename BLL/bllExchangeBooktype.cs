using Model;

namespace BLL
{
    public class bllExchangeBooktype : bllBase
    {
        public bllExchangeBooktype(modUser user) : base(user)
        {
        }

        /// <summary>The exchange and book type pairs that have settlements, with the exchange's name.</summary>
        public clsZipFile GetExchComboDetails()
        {
            return ToZipFile(GetDataTable("select distinct s.exchangecode, e.exchangename, s.booktypecode from settlementmaster s left join exchangemaster e using (exchangecode) " +
                "where s.firmnumber = :firm order by 1, 3", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile GetExchangeBooktype(int? RecordNum, bool AllRecords, string tcOptionType, out int count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Exchange Book Type Group");
            return PagedLoad(GetDataTable("select groupcode, groupname, exchangecode, booktype from exchbookgroup where firmnumber = :firm order by 1, 3, 4",
                Param(":firm", User?.FirmNumber)), RecordNum, AllRecords, out count);
        }

        /// <summary>Adds the exchange and book type to the group, renames the group, or deletes the pair (the whole group when ExchangeCode is blank), by UserAction.</summary>
        public string GetExchangeBooktypeDetails(getExchangeBooktype vExchParam, string UserAction)
        {
            getExchangeBooktype g = vExchParam;
            return SaveByAction("Group " + g.GroupCode, UserAction,
                "insert into exchbookgroup values (:firm, :code, :name, :exch, :book) on conflict do nothing",
                "update exchbookgroup set groupname = :name where firmnumber = :firm and groupcode = :code",
                "delete from exchbookgroup where firmnumber = :firm and groupcode = :code and :exch in ('', exchangecode) and :book in ('', booktype)",
                Param(":firm", User?.FirmNumber), Param(":code", g.GroupCode), Param(":name", g.GroupName), Param(":exch", g.ExchangeCode ?? ""), Param(":book", g.BookType ?? ""));
        }
    }
}
