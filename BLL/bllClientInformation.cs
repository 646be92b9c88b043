/*
 * Reads and writes a firm's client master data: the client record and its tabs (bank and DP
 * accounts, brokerage, KYC, FATCA, guardians, grouping and more), duplicate checks, PAN checks and
 * bulk uploads from a file. Most queries bind the firm number of the User held by the base class,
 * so one instance serves one firm. Tab getters pass through Tab, which uses ClientAt to turn a
 * 1-based record number into the client at that position by code (or keeps the given code when the
 * number is 0). Tab then writes the resolved code back through the ref argument, so the screen
 * knows which client it is showing. Duplicate checks for PAN, email, bank account and codes go
 * through HeldBy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>
    /// Instances carry the calling user, and that user's firm number scopes the queries.
    /// </summary>
    public class bllClientInformation : bllBase, BllDisposable
    {
        public bllClientInformation(modUser user) : base(user)
        {
        }

        /// <summary>"" when no client of the firm holds the value as its broker code (vCheckFor starting with B) or volume code, else who does.</summary>
        public string CheckVolBrokCode(string vDuplicateValue, string vCheckFor)
        {
            // A null vCheckFor becomes "", which does not start with B, so it checks the volume
            // code. "b", "B" and "Broker" all check the broker code.
            return CheckDuplicateValue(vDuplicateValue, (vCheckFor ?? "").StartsWith("B", StringComparison.OrdinalIgnoreCase) ? "brokercode" : "volumecode");
        }

        /// <summary>A minor's guardian: the record at RecordNo (1-based) of all, or, with RecordNo 0, the one of Clientcode; Clientcode and the client's name come back.</summary>
        public clsZipFile GetClientGuardianDetails(int RecordNo, ref string Clientcode, out string tcClientName)
        {
            // With RecordNo above 0 the code filter drops out and every guardian of the firm is
            // listed. With RecordNo 0 only Clientcode's guardian rows come back.
            DataTable rows = GetDataTable("select g.clientcode, c.clientname, g.guardianname, g.relation, g.guardianpan from clientguardian g " +
                "join clientmaster c using (firmnumber, clientcode) where g.firmnumber = :firm and (:rec > 0 or g.clientcode = :code) order by g.clientcode",
                Param(":firm", User?.FirmNumber), Param(":rec", RecordNo), Param(":code", Clientcode ?? ""));
            int count;
            // RecordNo 0 is raised to 1, so the single-client query is paged from its first row.
            clsZipFile result = PagedLoad(rows, Math.Max(RecordNo, 1), false, out count);
            // The name and code are read from the first row of the table, and they stay as given
            // when no row matches.
            tcClientName = rows.Rows.Count == 0 ? "" : (string)rows.Rows[0]["clientname"];
            if (rows.Rows.Count > 0)
                Clientcode = (string)rows.Rows[0]["clientcode"];
            return result;
        }

        public string UpdateCluserdefined(string tcClientcode, UserdefinedDetailsSC mUserDefine)
        {
            // The insert lists no columns, so the values must follow the table's column order. On
            // a clash of firm and client code, the five fields are overwritten, so the same call
            // both creates and edits.
            ExecuteNonQuery("insert into clientuserdefined values (:firm, :code, :f1, :f2, :f3, :vol, :brok) on conflict (firmnumber, clientcode) do update set " +
                "field1 = :f1, field2 = :f2, field3 = :f3, volumecode = :vol, brokercode = :brok",
                Param(":firm", User?.FirmNumber), Param(":code", tcClientcode), Param(":f1", mUserDefine.Field1), Param(":f2", mUserDefine.Field2),
                Param(":f3", mUserDefine.Field3), Param(":vol", mUserDefine.VolumeCode), Param(":brok", mUserDefine.BrokerCode));
            // The message is built without looking at how many rows were written.
            return "User-defined fields of client " + tcClientcode + " saved";
        }

        /// <summary>The listed clients' bank accounts (kind BANK: bank, account, IFSC) and DP accounts (kind DP: DP id, beneficiary id).</summary>
        public clsZipFile getBulkBankandDpDetails(List<CLDetMasterSC> _list)
        {
            // The codes are bound as one array and matched with any(). An empty list matches
            // nothing, and a null list throws before the query runs. Ordering by client, then
            // kind, puts BANK rows before DP rows. DP rows have no IFSC.
            return ToZipFile(GetDataTable("select clientcode, 'BANK' as kind, bankcode as code, accountno as account, ifsccode from clientbankaccount where firmnumber = :firm and clientcode = any(:codes) " +
                "union all select clientcode, 'DP', dpid, beneficiaryid, null from clientdpaccount where firmnumber = :firm and clientcode = any(:codes) order by 1, 2, 3",
                Param(":firm", User?.FirmNumber), Param(":codes", _list.Select(c => c.ClientCode).ToArray())));
        }

        public clsZipFile getUserdefinedModirec(string tcClientcode)
        {
            // Every column of the row comes back, so the result's shape follows the table.
            return ToZipFile(GetDataTable("select * from clientuserdefined where firmnumber = :firm and clientcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", tcClientcode)));
        }

        /// <summary>"" when no client of the firm holds the value as what vCheckFor names (PAN, email, bank account, client, broker or volume code), else who does.</summary>
        public string CheckDuplicateValue(string vDuplicateValue, string vCheckFor)
        {
            // The empty excepted client means any holder counts, including the client being
            // edited.
            return HeldBy(vDuplicateValue, vCheckFor, "");
        }

        string HeldBy(string vDuplicateValue, string vCheckFor, string vExceptClient)
        {
            // Matching is case-insensitive: "PAN" and "Pan" both become the column pan.
            string column = (vCheckFor ?? "").ToLowerInvariant();
            // The column and table names are spliced into the SQL text rather than bound, so only
            // these six names reach the query. Any other name returns a message instead of
            // querying.
            if (!new[] { "pan", "email", "bankaccount", "clientcode", "brokercode", "volumecode" }.Contains(column))
                return "Unknown check " + vCheckFor;
            // brokercode and volumecode live in clientuserdefined. clientcode, pan, email and
            // bankaccount are read from clientmaster.
            string table = column.EndsWith("code") && column != "clientcode" ? "clientuserdefined" : "clientmaster";
            // When several clients hold the value, the lowest code is named. The excepted client
            // is left out, so a client's own value is not a duplicate.
            object holder = ExecuteScalar("select clientcode from " + table + " where firmnumber = :firm and " + column + " = :val and clientcode <> :except order by 1 limit 1",
                Param(":firm", User?.FirmNumber), Param(":val", vDuplicateValue), Param(":except", vExceptClient ?? ""));
            // For example, pan X1 held by C2 gives "pan X1 is already held by client C2".
            return holder == null ? "" : string.Format("{0} {1} is already held by client {2}", column, vDuplicateValue, holder);
        }

        /// <summary>The CIGNOREPANVERIFICATION setup parameter of the firm and year; "" when none is saved.</summary>
        public string IgnorePanVerification()
        {
            return Convert.ToString(ExecuteScalar("select parametervalue from setupparameters where firmnumber = :firm and financialyear = :year and parametername = 'CIGNOREPANVERIFICATION'",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear)));
        }

        /// <summary>"" when the PAN is well formed (five letters, four digits, a letter) and no other client holds it, else why not.</summary>
        public string VerifyPANNo(string vClientCode, string vPanNo)
        {
            // Only upper-case letters pass. "abcde1234f" is rejected, and a null PAN gives "PAN
            // is not valid".
            if (!Regex.IsMatch(vPanNo ?? "", "^[A-Z]{5}[0-9]{4}[A-Z]$"))
                return "PAN " + vPanNo + " is not valid";
            // Passing the client's own code lets a client keep the PAN it already holds.
            return HeldBy(vPanNo, "pan", vClientCode);
        }

        /// <summary>
        /// The screen name used to look up role buttons in getClientMaxCount.
        /// </summary>
        const string Screen = "Client Master";

        /// <summary>The client at RecordNo (1-based, by code) of the firm, or, with RecordNo 0, Clientcode.</summary>
        string ClientAt(int RecordNo, string Clientcode)
        {
            // Positions count from 1 in client-code order: RecordNo 3 skips 2 rows and takes the
            // third client. RecordNo 0 or below keeps Clientcode, with null turned into "".
            return RecordNo > 0 ? Convert.ToString(ExecuteScalar("select clientcode from clientmaster where firmnumber = :firm order by clientcode offset :skip limit 1",
                Param(":firm", User?.FirmNumber), Param(":skip", RecordNo - 1))) : Clientcode ?? "";
        }

        /// <summary>One tab of the client at RecordNo (or Clientcode): the rows of the query, bound to :firm and :code; Clientcode becomes that client.</summary>
        DataTable Tab(string sql, int RecordNo, ref string Clientcode, params OracleParameter[] more)
        {
            // The caller's code is replaced before the query runs, so it changes even when the tab
            // has no rows.
            Clientcode = ClientAt(RecordNo, Clientcode);
            // :firm and :code are bound first, then any extra parameters the tab query needs.
            return GetDataTable(sql, new[] { Param(":firm", User?.FirmNumber), Param(":code", Clientcode) }.Concat(more).ToArray());
        }

        clsZipFile Rows(string sql, params OracleParameter[] more)
        {
            // Only :firm is bound here, so each query must supply its other parameters itself.
            return ToZipFile(GetDataTable(sql, new[] { Param(":firm", User?.FirmNumber) }.Concat(more).ToArray()));
        }

        /// <summary>Adds, changes or deletes by UserAction the clients of the file, one a line: code|name|branch|family|PAN|email|mobile|terminal.</summary>
        public string ClientMasterUpdate(string FileName, string UserAction, bool IsInstitutionMaster)
        {
            // One message per line of the file, whether it was saved or refused.
            var messages = new List<string>();
            foreach (string[] f in ReadUpload(FileName))
            {
                // A missing or blank field gives null, so it is stored as null. A line "C1|  " has
                // a null name and a null PAN.
                Func<int, string> field = i => i < f.Length && f[i].Trim() != "" ? f[i].Trim() : null;
                string what = (IsInstitutionMaster ? "Institution " : "Client ") + field(0);
                // The PAN is checked only when one is given and the action is not a delete. The
                // line's own code is excepted, so re-uploading a client with its PAN passes.
                string why = UserActionOf(UserAction) != 'D' && field(4) != null ? VerifyPANNo(field(0), field(4)) : "";
                // A line whose PAN fails is not saved, and its reason is reported under the client
                // or institution label. Otherwise SaveByAction picks the insert, update or delete
                // for UserAction. The insert skips codes that already exist.
                messages.Add(why != "" ? what + ": " + why : SaveByAction(what, UserAction,
                    "insert into clientmaster (firmnumber, clientcode, clientname, branchcode, familycode, pan, email, mobileno, terminalcode, isinstitution) " +
                    "values (:firm, :code, :name, :branch, :family, :pan, :email, :mobile, :term, :inst) on conflict do nothing",
                    "update clientmaster set clientname = :name, branchcode = :branch, familycode = :family, pan = :pan, email = :email, mobileno = :mobile, " +
                    "terminalcode = :term, isinstitution = :inst, modifieddate = current_date where firmnumber = :firm and clientcode = :code",
                    "delete from clientmaster where firmnumber = :firm and clientcode = :code",
                    Param(":firm", User?.FirmNumber), Param(":code", field(0)), Param(":name", field(1)), Param(":branch", field(2)), Param(":family", field(3)),
                    Param(":pan", field(4)), Param(":email", field(5)), Param(":mobile", field(6)), Param(":term", field(7)), Param(":inst", IsInstitutionMaster)));
            }
            // Messages are joined with "; " in file order.
            return string.Join("; ", messages);
        }

        public clsZipFile GetFirmBehviour()
        {
            // All behaviour settings of the firm, with every column.
            return Rows("select * from softwarebehaviour where firmnumber = :firm");
        }

        public clsZipFile getBankandDpDetails(int RecordNo, ref string Clientcode)
        {
            // Tab resolves the client and binds :code to both halves of the union.
            return ToZipFile(Tab("select 'BANK' as kind, bankcode as code, accountno as account, ifsccode from clientbankaccount where firmnumber = :firm and clientcode = :code " +
                "union all select 'DP', dpid, beneficiaryid, null from clientdpaccount where firmnumber = :firm and clientcode = :code order by 1, 2, 3", RecordNo, ref Clientcode));
        }

        public clsZipFile getBenMasterDetail(string cdpcode)
        {
            // Keyed by DP code alone, not by client, so it goes through Rows rather than Tab.
            return Rows("select dpid, dpcode, beneficiaryname, clientcode from beneficiarymaster where firmnumber = :firm and dpcode = :dp order by 1", Param(":dp", cdpcode));
        }

        public clsZipFile getBillingDetails(int RecordNo, ref string Clientcode)
        {
            // The billing tab reads its fields straight from the client row.
            return ToZipFile(Tab("select contractmode, email, bankcode, bankaccount from clientmaster where firmnumber = :firm and clientcode = :code", RecordNo, ref Clientcode));
        }

        /// <summary>The rates (brokeragerate) of the client's brokerage code in the slot; slot 0 gives all slots.</summary>
        DataTable Brokerage(int RecordNo, ref string Clientcode, int slot)
        {
            // The client's brokerage code links it to its rate rows. Slot 0 turns off the slot
            // filter, so every slot shows, ordered by slot, exchange and kind.
            return Tab("select r.slot, r.exchangecode, r.kind, r.brokerage, r.minbrokerage from clientmaster c join brokeragerate r on r.firmnumber = c.firmnumber and r.code = c.brokeragecode " +
                "where c.firmnumber = :firm and c.clientcode = :code and (:slot = 0 or r.slot = :slot) order by 1, 2, 3", RecordNo, ref Clientcode, Param(":slot", slot));
        }

        public clsZipFile getBrokerageDetails(int RecordNo)
        {
            // The local code starts as "", so RecordNo must be above 0 to name a client, and the
            // resolved code is not returned.
            string code = "";
            return ToZipFile(Brokerage(RecordNo, ref code, 0));
        }

        public clsZipFile getBrokerageIDetails(int RecordNo, ref string Clientcode, string tcUserState)
        {
            // Slot 1 rates only.
            return ToZipFile(Brokerage(RecordNo, ref Clientcode, 1));
        }

        public clsZipFile getBrokerageIIDetails(int RecordNo, ref string Clientcode, string tcUserState)
        {
            // Slot 2 rates only.
            return ToZipFile(Brokerage(RecordNo, ref Clientcode, 2));
        }

        public clsZipFile getBrokerageIIIDetails(int RecordNo, ref string Clientcode, string tcUserState)
        {
            // Slot 3 rates only.
            return ToZipFile(Brokerage(RecordNo, ref Clientcode, 3));
        }

        public clsZipFile getCentralKycDetails(int RecordNo, string Clientcode)
        {
            // The left join keeps the client when it has no KRA row, and ckycno is then null.
            return ToZipFile(Tab("select clientcode, clientname, pan, dob, k.ckycno from clientmaster c left join clientkra k using (firmnumber, clientcode) " +
                "where firmnumber = :firm and clientcode = :code", RecordNo, ref Clientcode));
        }

        public clsZipFile getClientCodeTerm(string TerminalCode)
        {
            // Every client of the firm on the terminal, by code.
            return Rows("select clientcode, clientname, branchcode from clientmaster where firmnumber = :firm and terminalcode = :term order by 1", Param(":term", TerminalCode));
        }

        /// <summary>The client at CurrentRecord (1-based, by code; else tcClientCode), institutions only when called from the institution master;
        /// tcClientCode becomes that client, Count counts them all, CurrPos is its position (0 when none).</summary>
        public clsZipFile getClientMasterInfo(int? CurrentRecord, ref string tcClientCode, out int Count, out int CurrPos, string tcCallingfrom)
        {
            // Calls whose tcCallingfrom starts with "Inst" (any case) bind true and keep
            // institutions only. Any other value, including null, lists all clients.
            DataTable rows = GetDataTable("select * from clientmaster where firmnumber = :firm and (isinstitution or not :inst) order by clientcode",
                Param(":firm", User?.FirmNumber), Param(":inst", (tcCallingfrom ?? "").StartsWith("Inst", StringComparison.OrdinalIgnoreCase)));
            string code = tcClientCode;
            // A CurrentRecord above 0 is the position itself. Otherwise the position is found from
            // tcClientCode. For example, with codes A, B, C and code B, IndexOf gives 1, so
            // CurrPos is 2, and an unknown code gives 0.
            CurrPos = CurrentRecord > 0 ? CurrentRecord.Value : rows.Rows.Cast<DataRow>().Select(r => (string)r["clientcode"]).ToList().IndexOf(code) + 1;
            // A position past the end, such as 5 of 3 rows, becomes 0.
            if (CurrPos > rows.Rows.Count)
                CurrPos = 0;
            // The code is rewritten only for a real position, so with 0 it stays as passed in.
            if (CurrPos > 0)
                tcClientCode = (string)rows.Rows[CurrPos - 1]["clientcode"];
            return PagedLoad(rows, CurrPos, false, out Count);
        }

        public int getClientMaxCount(out string[] RoleButton)
        {
            // The buttons come from the role set of the Client Master screen.
            RoleButton = RoleButtons(Screen);
            // Counts institutions too, unlike the filtered list in getClientMasterInfo.
            return Convert.ToInt32(ExecuteScalar("select count(*) from clientmaster where firmnumber = :firm", Param(":firm", User?.FirmNumber)));
        }

        /// <summary>Clients whose code, name or terminal holds lcfilter; only the client SingleClData when given.</summary>
        clsZipFile Search(string columns, string lcfilter, string SingleClData)
        {
            // The filter is wrapped in % on both sides and matched case-insensitively on code,
            // name or terminal. A filter of "ab" matches "LAB1". An empty SingleClData lifts the
            // single-client limit. The column list is spliced into the SQL, and callers pass fixed
            // lists.
            return Rows("select " + columns + " from clientmaster where firmnumber = :firm and (clientcode ilike :like or clientname ilike :like or terminalcode ilike :like) " +
                "and (:single = '' or clientcode = :single) order by clientcode", Param(":like", "%" + lcfilter + "%"), Param(":single", SingleClData ?? ""));
        }

        public clsZipFile getClientSearchMaster(string lcfilter, string SingleClData)
        {
            // The short column set used by the search grid.
            return Search("clientcode, clientname, branchcode, terminalcode", lcfilter, SingleClData);
        }

        public clsZipFile getSearchClientDtls(string lcfilter, string SingleClData)
        {
            // The wider column set, adding family, PAN, email, mobile and active.
            return Search("clientcode, clientname, branchcode, familycode, terminalcode, pan, email, mobileno, active", lcfilter, SingleClData);
        }

        /// <summary>Clients whose code is lcfilter (lcOption E), starts with it (S) or holds it (otherwise).</summary>
        public clsZipFile getClientSearchbyClientCode(string lcfilter, string lcOption)
        {
            string option = (lcOption ?? "").ToUpperInvariant();
            // E gives "ab" (the whole code, any case), S gives "ab%" and any other option gives
            // "%ab%". Only the option's first letter counts.
            return Rows("select clientcode, clientname, branchcode from clientmaster where firmnumber = :firm and clientcode ilike :like order by 1",
                Param(":like", (option.StartsWith("E") || option.StartsWith("S") ? "" : "%") + lcfilter + (option.StartsWith("E") ? "" : "%")));
        }

        /// <summary>The clients holding the DP account given (DpId and BeneficiaryId), with ownaccount true for lcClientcode's own.</summary>
        public clsZipFile getDematDetails(string lcClientcode, DPDetailsSC listDpDetails)
        {
            // ownaccount is true on the row where the holder is lcClientcode, so other holders of
            // the same DP and beneficiary ids stand out.
            return Rows("select d.clientcode, c.clientname, d.dpid, d.beneficiaryid, d.clientcode = :client as ownaccount from clientdpaccount d " +
                "join clientmaster c using (firmnumber, clientcode) where firmnumber = :firm and dpid = :dp and beneficiaryid = :ben order by 1",
                Param(":client", lcClientcode), Param(":dp", listDpDetails.DpId), Param(":ben", listDpDetails.BeneficiaryId));
        }

        public clsZipFile getDirectClCodedet(string maincode, string directcode)
        {
            // An empty or null directcode lists every direct client under the main code.
            return Rows("select clientcode, clientname, mainclientcode, dpcode from directclientmaster where firmnumber = :firm and mainclientcode = :main " +
                "and (:direct = '' or clientcode = :direct) order by 1", Param(":main", maincode), Param(":direct", directcode ?? ""));
        }

        /// <summary>Clients that hold the code (in any case) or the terminal.</summary>
        public clsZipFile getDuplicateDetails(string ClientCode, string TerminalCode)
        {
            // The code matches regardless of case, but the terminal must match exactly. One client
            // can show up for either reason.
            return Rows("select clientcode, clientname, terminalcode from clientmaster where firmnumber = :firm and (upper(clientcode) = upper(:code) or terminalcode = :term) order by 1",
                Param(":code", ClientCode), Param(":term", TerminalCode));
        }

        public clsZipFile getDuplicatePan(string PanCardNo)
        {
            // The input is trimmed and upper-cased in SQL, so " abcde1234f " finds a stored
            // ABCDE1234F.
            return Rows("select clientcode, clientname, pan from clientmaster where firmnumber = :firm and pan = upper(trim(:pan)) order by 1", Param(":pan", PanCardNo));
        }

        /// <summary>Clients other than ClientCode that hold the terminal.</summary>
        public clsZipFile getDuplicateTerminal(string ClientCode, string TerminalCode)
        {
            // A null ClientCode becomes "", so every holder of the terminal is listed.
            return Rows("select clientcode, clientname, terminalcode from clientmaster where firmnumber = :firm and terminalcode = :term and clientcode <> :code order by 1",
                Param(":code", ClientCode ?? ""), Param(":term", TerminalCode));
        }

        public clsZipFile getEditRec(int RecordNo, ref string Clientcode)
        {
            // The full client row for editing.
            return ToZipFile(Tab("select * from clientmaster where firmnumber = :firm and clientcode = :code", RecordNo, ref Clientcode));
        }

        public clsZipFile getExtraDetails(int RecordNo, ref string Clientcode)
        {
            // Category, NRI, status and the created and modified dates of the client.
            return ToZipFile(Tab("select category, isnri, nroaccount, active, createddate, modifieddate from clientmaster where firmnumber = :firm and clientcode = :code", RecordNo, ref Clientcode));
        }

        /// <summary>The client's FATCA declarations of the tab TabOption (all with ""), with its FATCA status.</summary>
        public clsZipFile getFatcaDetails(int RecordNo, ref string Clientcode, string TabOption)
        {
            // The KRA status repeats on each declaration row. An empty or null TabOption lists
            // every tab.
            return ToZipFile(Tab("select f.taboption, f.birthcountry, f.taxcountry, f.taxid, k.fatcastatus from clientfatca f left join clientkra k using (firmnumber, clientcode) " +
                "where firmnumber = :firm and clientcode = :code and (:tab = '' or f.taboption = :tab) order by 1", RecordNo, ref Clientcode, Param(":tab", TabOption ?? "")));
        }

        public clsZipFile getGroupingDetails(int RecordNo, ref string Clientcode)
        {
            // The left join keeps the client when its group code has no master row, and the group
            // name is then null.
            return ToZipFile(Tab("select c.groupcode, g.groupname, g.optionname from clientmaster c left join groupingmaster g on g.firmnumber = c.firmnumber and g.groupcode = c.groupcode " +
                "where c.firmnumber = :firm and c.clientcode = :code", RecordNo, ref Clientcode));
        }

        /// <summary>The groups of the option OptionName that serve the branch (or every branch).</summary>
        public clsZipFile getGroupingMaster(string cBranchcode, string OptionName)
        {
            // A group with no branch matches any branch, because coalesce gives the asked branch.
            // A null cBranchcode becomes "", which matches groups with no branch or an empty
            // branch.
            return Rows("select groupcode, groupname, branchcode from groupingmaster where firmnumber = :firm and optionname = :opt and coalesce(branchcode, :branch) = :branch order by 1",
                Param(":opt", OptionName), Param(":branch", cBranchcode ?? ""));
        }

        public clsZipFile getISINCodebyScripCode(string lcfilter)
        {
            // Not scoped to the firm, and no wildcards are added, so callers put in their own %
            // for partial matches. Matching ignores case.
            return ToZipFile(GetDataTable("select scripcode, scripname, isin from scripmaster where scripcode ilike :filter order by 1", Param(":filter", lcfilter)));
        }

        /// <summary>The client's terminal, code, branch and IVR code; its name, or why not when the firm has no such client.</summary>
        public string getIndClientDet(string tcClientcode, out string Termcode, out string Clientcode, out string Branchcode, out string CIvrcode)
        {
            DataTable rows = GetDataTable("select clientname, terminalcode, clientcode, branchcode, ivrcode from clientmaster where firmnumber = :firm and clientcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", tcClientcode));
            // All out values fall back to "" when the client is missing.
            Func<string, string> column = name => rows.Rows.Count == 0 ? "" : Convert.ToString(rows.Rows[0][name]);
            Termcode = column("terminalcode");
            Clientcode = column("clientcode");
            Branchcode = column("branchcode");
            CIvrcode = column("ivrcode");
            // The return is the name on success and a not-found message otherwise. Callers tell
            // them apart only by the text.
            return rows.Rows.Count == 0 ? "Client " + tcClientcode + " not found" : column("clientname");
        }

        public clsZipFile getInstitutionParameterDetails(int RecordNo, ref string Clientcode)
        {
            // The left join keeps clients with no custodian, and the custodian columns are then
            // null.
            return ToZipFile(Tab("select c.isinstitution, c.custodiancode, u.custodianname, u.sebiregno from clientmaster c left join custodianmaster u " +
                "on u.firmnumber = c.firmnumber and u.custodiancode = c.custodiancode where c.firmnumber = :firm and c.clientcode = :code", RecordNo, ref Clientcode));
        }

        /// <summary>The second and later holders.</summary>
        public clsZipFile getJointHolderDetail(int RecordNo, ref string Clientcode)
        {
            // holderno above 1 leaves out the first holder.
            return ToZipFile(Tab("select holderno, holdername, pan, dob, relation from clientholder where firmnumber = :firm and clientcode = :code and holderno > 1 order by 1",
                RecordNo, ref Clientcode));
        }

        public clsZipFile getKRADetailsI(int RecordNo, ref string Clientcode)
        {
            // Starting from clientmaster, the client's PAN shows even without a KRA row.
            return ToZipFile(Tab("select pan, k.kraagency, k.krastatus, k.kycno from clientmaster c left join clientkra k using (firmnumber, clientcode) " +
                "where firmnumber = :firm and clientcode = :code", RecordNo, ref Clientcode));
        }

        public clsZipFile getKRADetailsII(int RecordNo, ref string Clientcode)
        {
            // This reads clientkra alone, so a client with no KRA row gives no rows at all.
            return ToZipFile(Tab("select kycno, ckycno, fatcastatus from clientkra where firmnumber = :firm and clientcode = :code", RecordNo, ref Clientcode));
        }

        public clsZipFile getLabelidentifier()
        {
            // Label captions of the firm, by label id.
            return Rows("select labelid, caption from labelidentifier where firmnumber = :firm order by 1");
        }

        /// <summary>The masters the client screen picks from (1 branch, 2 family, 3 dealer, 4 bank, 5 remissier, 6 custodian; 0 all) whose code or name holds tcFilter.</summary>
        public clsZipFile getMasterDetails(int _ChkCondition, string tcFilter)
        {
            // The six masters are numbered 1 to 6 in one union, and that number is the master
            // column. _ChkCondition 0 keeps every master. The filter is wrapped in % and matched
            // ignoring case against code or name, and a null filter gives "%%".
            return Rows("select * from (select 1 as master, branchcode as code, branchname as name from branchmaster where firmnumber = :firm " +
                "union all select 2, familycode, familyname from familymaster where firmnumber = :firm union all select 3, dealercode, dealername from dealermaster where firmnumber = :firm " +
                "union all select 4, bankcode, bankname from bankmaster where firmnumber = :firm union all select 5, remissiercode, remissiername from remissiermaster where firmnumber = :firm " +
                "union all select 6, custodiancode, custodianname from custodianmaster where firmnumber = :firm) m " +
                "where (:chk = 0 or master = :chk) and (code ilike :like or name ilike :like) order by 1, 2", Param(":chk", _ChkCondition), Param(":like", "%" + tcFilter + "%"));
        }

        /// <summary>The client's birth date and guardian, with isminor (under 18); tcClientName is the client's name.</summary>
        public clsZipFile getMinor(int RecordNo, ref string Clientcode, out string tcClientName)
        {
            // isminor compares the age from dob with 18 years, so a null dob leaves it null. The
            // left join keeps a client with no guardian.
            DataTable rows = Tab("select clientname, dob, age(dob) < interval '18 years' as isminor, g.guardianname, g.relation, g.guardianpan from clientmaster c " +
                "left join clientguardian g using (firmnumber, clientcode) where firmnumber = :firm and clientcode = :code", RecordNo, ref Clientcode);
            // The name comes from the first row, and it is "" when Tab found no client row.
            tcClientName = rows.Rows.Count == 0 ? "" : (string)rows.Rows[0]["clientname"];
            return ToZipFile(rows);
        }

        public clsZipFile getOtherDetails(int RecordNo, ref string Clientcode)
        {
            // Address, birth date and mobile from the client row.
            return ToZipFile(Tab("select address, city, state, pincode, dob, mobileno from clientmaster where firmnumber = :firm and clientcode = :code", RecordNo, ref Clientcode));
        }

        public clsZipFile getOtherDetailsMaster()
        {
            // All other-detail codes of the firm, grouped by detail type.
            return Rows("select detailtype, code, description from otherdetailsmaster where firmnumber = :firm order by 1, 2");
        }

        public clsZipFile getRemisser1Code(string cBranchcode)
        {
            // Remissiers of the branch only. A null branch is bound as is, not turned into "".
            return Rows("select remissiercode, remissiername from remissiermaster where firmnumber = :firm and branchcode = :branch order by 1", Param(":branch", cBranchcode));
        }

        public clsZipFile getRemissierDetails(int RecordNo, ref string Clientcode)
        {
            // Each code is joined to its own master. The left joins keep codes whose master row is
            // missing.
            return ToZipFile(Tab("select c.remissiercode, r.remissiername, c.dealercode, d.dealername from clientmaster c " +
                "left join remissiermaster r on r.firmnumber = c.firmnumber and r.remissiercode = c.remissiercode left join dealermaster d on d.firmnumber = c.firmnumber and d.dealercode = c.dealercode " +
                "where c.firmnumber = :firm and c.clientcode = :code", RecordNo, ref Clientcode));
        }

        /// <summary>The client's scanned documents (clientscandocument, of the scanned documents master) with their images.</summary>
        public clsZipFile getScanImage(string Clientcode)
        {
            // The image column comes back with each document row.
            return Rows("select documentid, documentname, image, uploaddate from clientscandocument where firmnumber = :firm and clientcode = :code order by 1", Param(":code", Clientcode));
        }

        /// <summary>The exchanges of the client's segments, with their names and segment.</summary>
        public clsZipFile getSegmentProductDetails(int RecordNo, ref string Clientcode)
        {
            // The comma-separated segments column is split into one row per exchange code, so
            // "X,Y" gives two rows. Unknown codes keep a null name.
            return ToZipFile(Tab("select s.exchangecode, e.exchangename, e.segment from clientmaster c cross join unnest(string_to_array(c.segments, ',')) s(exchangecode) " +
                "left join exchangemaster e on e.exchangecode = s.exchangecode where c.firmnumber = :firm and c.clientcode = :code order by 1", RecordNo, ref Clientcode));
        }

        public clsZipFile getSmsUserDefineDetails(int RecordNo, ref string Clientcode)
        {
            // Contact details from clientmaster, with the user-defined fields null when the client
            // has none saved.
            return ToZipFile(Tab("select mobileno, email, u.field1, u.field2, u.field3 from clientmaster c left join clientuserdefined u using (firmnumber, clientcode) " +
                "where firmnumber = :firm and clientcode = :code", RecordNo, ref Clientcode));
        }
    }
}
