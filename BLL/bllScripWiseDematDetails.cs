/*
 * Checks rights and settlement status, then loads and reports demat in/out quantities per scrip
 * for one exchange settlement. InsertScripData tags its rows kind 'D', and getSharesDematDetails
 * reads back only that kind.
 */
using System;
using System.Linq;
using Model;

namespace BLL
{
    public class bllScripWiseDematDetails : bllBase
    {
        public bllScripWiseDematDetails(modUser user) : base(user)
        {
        }

        public string CheckRole(out string[] RoleButton)
        {
            RoleButton = RoleButtons("ScripWise Demat Details");
            // Having no role buttons means having no rights, so the screen is refused with an
            // exception rather than a message.
            if (RoleButton.Length == 0)
                throw new UnauthorizedAccessException("No rights on ScripWise Demat Details for " + User?.UserName);
            return string.Join(",", RoleButton);
        }

        public string CheckSettlement(getSettlementMaster SelectedBseEXchItem)
        {
            getSettlementMaster s = SelectedBseEXchItem;
            object locked = ExecuteScalar("select locked from settlementmaster where firmnumber = :firm and exchangecode = :ex and booktypecode = :bt and settlementno = :st",
                Param(":firm", User?.FirmNumber), Param(":ex", s.ExchangeCode), Param(":bt", s.BookTypeCode), Param(":st", s.SettlementNo));
            string name = "Settlement " + s.ExchangeCode + "/" + s.BookTypeCode + "/" + s.SettlementNo;
            // A settlement that is missing (null scalar) or locked throws; only an existing,
            // unlocked settlement returns a message.
            if (locked == null || (bool)locked)
                throw new InvalidOperationException(name + (locked == null ? " not found" : " is locked"));
            return name + " open";
        }

        /// <summary>Lines: client|scrip|quantity|I or O.</summary>
        public string InsertScripData(string tcOption, string fileName, string tcExchange, string tcSettlement, DateTime tdTransactionDate, int tnUniqueMenuID)
        {
            // The count reported is the sum of the ExecuteNonQuery results over all lines.
            // tcSettlement must parse as an int and each quantity as a decimal, or the import
            // throws at that line.
            return ReadUpload(fileName).Sum(line => ExecuteNonQuery(@"insert into dematinout (firmnumber, kind, exchangecode, settlementno, transdate, clientcode, scripcode, quantity, trantype)
 values (:firm, 'D', :ex, :st, :d, :cl, :sc, :qty, :tt)", Param(":firm", User?.FirmNumber), Param(":ex", tcExchange), Param(":st", int.Parse(tcSettlement)),
                Param(":d", tdTransactionDate.Date), Param(":cl", line[0]), Param(":sc", line[1]), Param(":qty", decimal.Parse(line[2])), Param(":tt", line[3]))) + " demat row(s) inserted";
        }

        public clsZipFile getSharesDematDetails(ScripWiseDematDetailsparam param, int tnAngleSelction)
        {
            // Angle 1 sets the client code to null, so grouping totals each scrip and direction
            // over all clients; any other angle gives one row per client as well.
            return ToZipFile(GetList<ScripDataSC>(@"select scripcode, case when :angle = 1 then null else clientcode end as clientcode, trantype, sum(quantity) as quantity
  from dematinout where firmnumber = :firm and kind = 'D' and exchangecode = :ex and settlementno = :st and (:sc = '' or scripcode = :sc)
 group by 1, 2, 3 order by 1, 2, 3", Param(":firm", User?.FirmNumber), Param(":angle", tnAngleSelction), Param(":ex", param.ExchangeCode),
                Param(":st", param.SettlementNo), Param(":sc", param.ScripCode ?? "")));
        }
    }
}
