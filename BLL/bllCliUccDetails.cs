/*
 * Maintains a client's per-exchange UCC rows and numbered nominee rows, and lists both together in
 * one paged grid. Both update methods follow the same pattern. For an add action the client check
 * runs first, and any non-null result is returned instead of saving. Otherwise SaveByAction
 * receives a description plus insert, update and delete statements that share one parameter set.
 * The inserts end with ClientExists, so the database also refuses rows for a client absent from
 * the firm's client master.
 */
using Model;

namespace BLL
{
    /// <summary>A client's unique client codes by exchange (clientucc) and its nominees (clientnominee).</summary>
    public class bllCliUccDetails : bllBase
    {
        /// <summary>
        /// Appended to an insert ... select. The select yields a row only when the firm has the
        /// client, and on conflict do nothing turns a unique-constraint conflict into a silent
        /// no-op instead of an error.
        /// </summary>
        const string ClientExists = " where exists (select 1 from clientmaster where firmnumber = :firm and clientcode = :code) on conflict do nothing";

        public bllCliUccDetails(modUser user) : base(user)
        {
        }

        public string GetNomineeUpdate(CliNomineeDetailsParam vNomineeParam, string UserAction)
        {
            return (UserActionOf(UserAction) == 'A' ? MissingClient(vNomineeParam.ClientCode) : null) ?? SaveByAction("Nominee " + vNomineeParam.NomineeNo + " of client " + vNomineeParam.ClientCode, UserAction,
                "insert into clientnominee select :firm, :code, :no, :name, :relation, :share" + ClientExists,
                "update clientnominee set nomineename = :name, relation = :relation, sharepercent = :share where firmnumber = :firm and clientcode = :code and nomineeno = :no",
                "delete from clientnominee where firmnumber = :firm and clientcode = :code and nomineeno = :no",
                Param(":firm", User?.FirmNumber), Param(":code", vNomineeParam.ClientCode), Param(":no", vNomineeParam.NomineeNo),
                Param(":name", vNomineeParam.NomineeName), Param(":relation", vNomineeParam.Relation), Param(":share", vNomineeParam.SharePercent));
        }

        /// <summary>The client's (else every client's) UCC rows (kind UCC: exchange, UCC code, status) and nominee rows (kind Nominee: number, name, relation, share).</summary>
        public clsZipFile GetUccDetails(int? vRecordnumber, bool AllRecords, string cclientcode, out int vCount, out string[] RoleButton)
        {
            RoleButton = RoleButtons("Client UCC Details");
            // null::numeric gives UCC rows a typed share column so the union matches the nominee
            // branch. Sorting by kind descending puts 'UCC' before 'Nominee' for each client. The
            // code column is text, so nominee 10 sorts before nominee 2. A null client code binds
            // '', which lists every client.
            return PagedLoad(GetDataTable("select clientcode, 'UCC' kind, exchangecode code, ucccode name, status detail, null::numeric sharepercent from clientucc where firmnumber = :firm and (:code = '' or clientcode = :code) " +
                "union all select clientcode, 'Nominee', nomineeno::text, nomineename, relation, sharepercent from clientnominee where firmnumber = :firm and (:code = '' or clientcode = :code) order by 1, 2 desc, 3",
                Param(":firm", User?.FirmNumber), Param(":code", cclientcode ?? "")), vRecordnumber, AllRecords, out vCount);
        }

        public string GetUccUpdate(CliUccDetailsParam vUccParam, string UserAction)
        {
            return (UserActionOf(UserAction) == 'A' ? MissingClient(vUccParam.ClientCode) : null) ?? SaveByAction("UCC " + vUccParam.ExchangeCode + " of client " + vUccParam.ClientCode, UserAction,
                "insert into clientucc select :firm, :code, :exch, :ucc, :status" + ClientExists,
                "update clientucc set ucccode = :ucc, status = :status where firmnumber = :firm and clientcode = :code and exchangecode = :exch",
                "delete from clientucc where firmnumber = :firm and clientcode = :code and exchangecode = :exch",
                Param(":firm", User?.FirmNumber), Param(":code", vUccParam.ClientCode), Param(":exch", vUccParam.ExchangeCode), Param(":ucc", vUccParam.UccCode), Param(":status", vUccParam.Status));
        }
    }
}
