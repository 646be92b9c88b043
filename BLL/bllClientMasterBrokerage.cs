using Model;

namespace BLL
{
    /// <summary>A client's codes in each brokerage table, per exchange (clientbrokerage).</summary>
    public class bllClientMasterBrokerage : bllBase
    {
        public bllClientMasterBrokerage(modUser user) : base(user)
        {
        }

        public string GetBrokUpdate(CliMasterParam vUccParam, string UserAction)
        {
            return (UserActionOf(UserAction) == 'A' ? MissingClient(vUccParam.ClientCode) : null) ?? SaveByAction(vUccParam.TableName + " code of client " + vUccParam.ClientCode + " on " + vUccParam.ExchangeCode, UserAction,
                "insert into clientbrokerage select :firm, :code, :table, :exch, :brok where exists (select 1 from clientmaster where firmnumber = :firm and clientcode = :code) on conflict do nothing",
                "update clientbrokerage set brokcode = :brok where firmnumber = :firm and clientcode = :code and tablename = :table and exchangecode = :exch",
                "delete from clientbrokerage where firmnumber = :firm and clientcode = :code and tablename = :table and exchangecode = :exch",
                Param(":firm", User?.FirmNumber), Param(":code", vUccParam.ClientCode), Param(":table", vUccParam.TableName), Param(":exch", vUccParam.ExchangeCode), Param(":brok", vUccParam.BrokCode));
        }

        /// <summary>The brokerage codes of a rate kind of brokeragerate (all kinds when none is named).</summary>
        public clsZipFile GetBrokeCodeMaster(string Tablename)
        {
            return ToZipFile(GetDataTable("select distinct code, kind from brokeragerate where firmnumber = :firm and (:table = '' or kind = :table) order by 1, 2",
                Param(":firm", User?.FirmNumber), Param(":table", Tablename ?? "")));
        }

        /// <summary>The charge codes of a charge type of chargemaster (all types when none is named).</summary>
        public clsZipFile GetChargeCodeMaster(string Tablename)
        {
            return ToZipFile(GetDataTable("select chargecode, chargename, chargetype from chargemaster where :table = '' or chargetype = :table order by 1", Param(":table", Tablename ?? "")));
        }

        /// <summary>The codes of the client (else of every client of the branch and family given) in the table named (else in all).</summary>
        public clsZipFile GetClientBrokDetails(int? vRecordnumber, bool AllRecords, string cclientcode, string TableName, out int vCount, out string[] RoleButton, string brcode, string familycode)
        {
            RoleButton = RoleButtons("Client Master Brokerage");
            return PagedLoad(GetDataTable("select b.clientcode, c.clientname, c.branchcode, c.familycode, b.tablename, b.exchangecode, b.brokcode from clientbrokerage b join clientmaster c using (firmnumber, clientcode) " +
                "where b.firmnumber = :firm and (:code = '' or b.clientcode = :code) and (:table = '' or b.tablename = :table) and (:branch = '' or c.branchcode = :branch) and (:family = '' or c.familycode = :family) order by 1, 5, 6",
                Param(":firm", User?.FirmNumber), Param(":code", cclientcode ?? ""), Param(":table", TableName ?? ""), Param(":branch", brcode ?? ""), Param(":family", familycode ?? "")),
                vRecordnumber, AllRecords, out vCount);
        }
    }
}
