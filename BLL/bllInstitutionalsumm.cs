/*
 * Backs the institutional trade screens: marking trades institutional at a contract rate,
 * restoring market rates, recomputing brokerage, and producing summaries, contract notes,
 * settlement and STP export files. Most queries are assembled from shared SQL fragments, chiefly
 * TradeFilter, and take their parameters from Filter, which binds every name those fragments use.
 * Marking saves the previous rate in marketrate, and the restore, unmark and lot-variation methods
 * read it back. Lists of trades, contracts and settlements travel as comma-separated strings built
 * by Ids or by bllTransactionDeletion.Keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllInstitutionalsumm : bllBase
    {
        public bllInstitutionalsumm(modUser user) : base(user)
        {
        }

        /// <summary>Trades t of the firm; an empty filter (or settlement 0) takes all, clients and scrips are comma-separated, side B or S.</summary>
        const string TradeFilter = @" t.firmnumber = :firm and (:exch = '' or t.exchangecode = :exch) and (:book = '' or t.booktypecode = :book)
 and (:settl = 0 or t.settlementno = :settl) and (:clients = '' or t.clientcode = any(string_to_array(:clients, ',')))
 and (:scrips = '' or t.scripcode = any(string_to_array(:scrips, ','))) and (:bs = '' or (upper(:bs) = 'B') = (t.quantity > 0))
 and (:ids = '' or t.tradeid::text = any(string_to_array(:ids, ',')))";

        /// <summary>
        /// Ends in "and" so that a following condition, normally TradeFilter, completes the where
        /// clause. It keeps only trades with instmark 1 and adds each client's custodian and STP
        /// provider; GetSTClient splits its files on the provider.
        /// </summary>
        const string InstSql = @"select t.tradeid, t.clientcode, c.custodiancode, c.stpprovider, t.contractno, t.scripcode, t.tradedate, t.quantity, t.rate, t.brokerage
  from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode where t.instmark = 1 and";

        /// <summary>
        /// Ends in "where" for TradeFilter to follow. An order appears once for each of its trades
        /// with the same order number.
        /// </summary>
        const string OrderJoin = " from instorder o join trades t on t.firmnumber = o.firmnumber and t.orderno = o.orderno where";

        /// <summary>
        /// OnDate skips the date test when :d is the default DateTime, whose date is year 1, so
        /// callers pass default(DateTime) to mean any date. OfProduct treats product 0 as all and
        /// compares as text. InstOnly keeps only marked trades when :inst is non-zero and drops
        /// custodial ones when :igc is non-zero.
        /// </summary>
        const string OnDate = " and (:d = '0001-01-01' or t.tradedate = :d)", OfProduct = " and (:prod = 0 or t.productcode = :prod::text)",
            InstOnly = " and (:inst = 0 or t.instmark = 1) and (:igc = 0 or not t.custodial)";

        /// <summary>Cash (CM) or F&amp;O trades; institutional ones with inst 1; of the terminal and CTCL terminal id given.</summary>
        const string OrderFilter = OfProduct + @" and (t.segment = 'CM') = :cash and (:inst = 0 or t.instmark = 1) and (:term = '' or t.terminalcode = :term)
 and (:ctcl = '' or t.terminalcode in (select terminal from ctclterminal where firmnumber = :firm and exchangecode = t.exchangecode and terminalid = :ctcl))";

        /// <summary>
        /// Binds the user's firm as :firm, which every query here filters on. It reads
        /// User.FirmNumber each time it is used.
        /// </summary>
        OracleParameter Firm { get { return Param(":firm", User.FirmNumber); } }

        /// <summary>
        /// Null strings become "", which TradeFilter treats as no filter. All eight TradeFilter
        /// names are always bound, and callers append whatever else their SQL needs through more.
        /// Passing "-" for clients or scrips limits the match to a code equal to "-" instead of
        /// switching the test off.
        /// </summary>
        OracleParameter[] Filter(string exch, string book, int settl, string clients, string scrips, string bs, string ids = "", params OracleParameter[] more)
        {
            return new[] { Firm, Param(":exch", exch ?? ""), Param(":book", book ?? ""), Param(":settl", settl), Param(":clients", clients ?? ""),
                Param(":scrips", scrips ?? ""), Param(":bs", bs ?? ""), Param(":ids", ids ?? "") }.Concat(more).ToArray();
        }

        OracleParameter[] Orders(string exch, string book, int settl, string client, string scrip, string bs, bool cash, int inst, int prod, string term, string ctcl)
        {
            // The trade ids are always "", so order screens are never limited by id. The remaining
            // values feed OrderFilter's cash flag, institutional switch, product, terminal and
            // CTCL terminal id.
            return Filter(exch, book, settl, client, scrip, bs, "", Param(":cash", cash), Param(":inst", inst), Param(":prod", prod), Param(":term", term ?? ""), Param(":ctcl", ctcl ?? ""));
        }

        /// <summary>The ids comma-separated for TradeFilter's :ids; "-" (no trade) when there are none.</summary>
        static string Ids(IEnumerable<object> ids)
        {
            // Each id is written with its ToString, so ids 12 and 15 give "12,15".
            string list = string.Join(",", ids);
            // An empty list would switch TradeFilter's :ids test off and select every trade. "-"
            // is returned instead, and since no numeric trade id has that text, nothing matches.
            return list == "" ? "-" : list;
        }

        static string FileIds(string fileName)
        {
            // Takes the trimmed first field of each uploaded line. An empty upload gives "-", so
            // queries filtered by these ids match no trade.
            return Ids(ReadUpload(fileName).Select(line => line[0].Trim()));
        }

        DataTable Inst(string exch, string book, int settl, string clients = "", string scrips = "", string ids = "", DateTime date = default(DateTime))
        {
            // The defaults leave the client, scrip, id and side filters off. A default date means
            // any date through OnDate, which is why GetOmgeolevelrecdetails, passing no date, sees
            // trades of every date.
            return GetDataTable(InstSql + TradeFilter + OnDate + " order by t.clientcode, t.scripcode, t.tradeid", Filter(exch, book, settl, clients, scrips, "", ids, Param(":d", date.Date)));
        }

        clsZipFile Export(DataTable rows, string name, out string fileName, out clsZipFile detail)
        {
            // detail always receives the grid data, even when no export file is written.
            detail = ToZipFile(rows);
            // fileName is "" when there are no rows, so callers can tell that nothing was
            // exported.
            fileName = rows.Rows.Count == 0 ? "" : name;
            // The export file is written only when ToZipFile returned something, and always under
            // the given name.
            return detail == null ? null : WriteExportFile(name, rows, "|", false);
        }

        public clsZipFile getClientlist()
        {
            // Only clients flagged isinstitution are listed.
            return ToZipFile(GetDataTable("select clientcode, clientname, familycode, custodiancode, stpprovider from clientmaster where firmnumber = :firm and isinstitution order by clientcode", Firm));
        }

        public clsZipFile Checkinstclient(string tcclientcode, string tcExch, string tcFamilyfilter, int lninstshortcodefield)
        {
            // The exchange test looks for tcExch among the client's comma-separated segments, a
            // null segments value counting as none. The family filter may list several families.
            // An empty exchange or family switches that test off.
            return ToZipFile(GetDataTable(@"select clientcode, clientname, familycode, custodiancode from clientmaster where firmnumber = :firm and isinstitution and clientcode = :client
 and (:exch = '' or :exch = any(string_to_array(coalesce(segments, ''), ','))) and (:fam = '' or familycode = any(string_to_array(:fam, ',')))",
                Firm, Param(":client", tcclientcode ?? ""), Param(":exch", tcExch ?? ""), Param(":fam", tcFamilyfilter ?? "")));
        }

        public clsZipFile getinstfamily(string tcExchgroupvallan, DateTime tdTransactiondate, string tcFamily, string lcOption, int tnClearingmethod, string lcClientlistoption)
        {
            // Counts each family's institutional clients, taking families whose code starts with
            // tcFamily, case-insensitively, so "" takes all. The and binds before the or: when the
            // date is default and the settlement key list is empty, every client counts. Otherwise
            // a client counts only if it has a trade on that date in the settlements that
            // SettlementIn accepts.
            return ToZipFile(GetDataTable(@"select f.familycode, f.familyname, count(*) as clients from familymaster f
  join clientmaster c on c.firmnumber = f.firmnumber and c.familycode = f.familycode and c.isinstitution
 where f.firmnumber = :firm and f.familycode ilike :fam || '%' and (:d = '0001-01-01' and :setl = '' or exists (select 1 from trades t where t.firmnumber = c.firmnumber
 and t.clientcode = c.clientcode" + OnDate + " and " + bllTransactionDeletion.SettlementIn + @")) group by f.familycode, f.familyname order by 1",
                Firm, Param(":fam", tcFamily ?? ""), Param(":d", tdTransactiondate.Date), Param(":setl", bllTransactionDeletion.Keys(tcExchgroupvallan))));
        }

        public clsZipFile getInstitutionalsumm(string tcExchangecode, string tcBooktype, int tnSettlement, string tcClientfilter, DateTime tdTransactiondate, int tnPrintbouncecontract, int tnOnlyfailures, bool tlContbillcombile, string tcExchoperation, string tcScripfilter, int tnSortorder, int tnEntirecontract, int tnstartcontractno, int tnendcontractno, int tnIgnoresubbrok, int tnIgnoreeconfirmation, int tnIgnorefamily, string tcSaudatype, string tcOptionname, int tnTurnoverautorein, int tnRunTurnbrokonrefresh, string tcBooktypecode, int tnManualoverride, int tnTerminalbrkup, int tnCtclTerminalbreakup, string tcStarttime, string tcEndtime, int tnOrignalMktaverage, string tcSettlementfilter, int tnClearingmethod, List<getSettlementMaster> lo)
        {
            // Groups the day's institutional trades per client, contract, scrip and side, with the
            // side taken from the quantity's sign. Quantities are summed as absolute values and
            // the rate is weighted by quantity: buys of 100 at 10 and 300 at 12 give 400 at (1000
            // + 3600) / 400 = 11.5. tnEntirecontract 1 takes all contracts, otherwise only numbers
            // from start to end inclusive. The :setl keys are built by bllTransactionDeletion.Keys
            // from tcSettlementfilter and the keys of lo.
            return ToZipFile(GetDataTable(@"select clientcode, contractno, scripcode, case when quantity > 0 then 'B' else 'S' end as buysell, sum(abs(quantity)) as quantity,
 round(sum(abs(quantity) * rate) / sum(abs(quantity)), 4) as avgrate, sum(brokerage) as brokerage from (" + InstSql + TradeFilter + @" and t.tradedate = :d and " + bllTransactionDeletion.SettlementIn + @"
 and (:whole = 1 or t.contractno between :c1 and :c2)) s group by 1, 2, 3, 4 order by 1, 2, 3, 4",
                Filter(tcExchangecode, tcBooktypecode, tnSettlement, tcClientfilter, tcScripfilter, "", "", Param(":d", tdTransactiondate.Date),
                    Param(":whole", tnEntirecontract), Param(":c1", tnstartcontractno), Param(":c2", tnendcontractno),
                    Param(":setl", bllTransactionDeletion.Keys(tcSettlementfilter, bllTransactionDeletion.Keys(lo))))));
        }

        public clsZipFile GetFirmbehaviour()
        {
            // Returns the firm's institutional behaviour flags from softwarebehaviour.
            return ToZipFile(GetDataTable(@"select institutionrateupdate, disallowcashinstrate, disallowfoinstrate, runturnforinstitution, nrunlotforinstitution, ninstshortcodefield, bseautocustodian
  from softwarebehaviour where firmnumber = :firm", Firm));
        }

        public clsZipFile GetBatch()
        {
            // Next batch number: one above the highest stpbatchno among the firm's trades. When no
            // trade has a batch, max gives null, which is coalesced to 0, so the result is 1.
            return ToZipFile(GetDataTable("select coalesce(max(stpbatchno), 0) + 1 as batchno from trades where firmnumber = :firm", Firm));
        }

        public clsZipFile GetFilepath(string tcfinancialyear)
        {
            // ilike '%path%' matches parameter names that contain "path" in any case, for the
            // given financial year.
            return ToZipFile(GetDataTable("select parametername, parametervalue from setupparameters where firmnumber = :firm and financialyear = :fy and parametername ilike '%path%'",
                Firm, Param(":fy", tcfinancialyear ?? "")));
        }

        public clsZipFile Getdefaultdownload()
        {
            return ToZipFile(GetDataTable("select filetype, directorypath from filedirectory where firmnumber = :firm order by filetype", Firm));
        }

        public string[] getCheckrole(string tcInstrole, string tcContractrole)
        {
            // The first element joins the buttons RoleButtons gives for tcInstrole, and the second
            // those for tcContractrole.
            return new[] { string.Join(",", RoleButtons(tcInstrole)), string.Join(",", RoleButtons(tcContractrole)) };
        }

        public clsZipFile getGstvalues(string tcClientcode)
        {
            // A stamp rate may exist for the whole state, with an empty client code, or for the
            // single client. Sorting s.clientcode descending puts the client's own row ahead of
            // the blank one, and limit 1 keeps it. With neither, stamprate is 0; the GST columns
            // are null when the state has no account row.
            return ToZipFile(GetDataTable(@"select c.clientcode, c.state, g.gstin, g.accountcode, coalesce(s.stamprate, 0) as stamprate from clientmaster c
  left join stategstaccount g on g.firmnumber = c.firmnumber and g.statecode = c.state
  left join statestamp s on s.firmnumber = c.firmnumber and s.statecode = c.state and s.clientcode in ('', c.clientcode)
 where c.firmnumber = :firm and c.clientcode = :client order by s.clientcode desc limit 1", Firm, Param(":client", tcClientcode ?? "")));
        }

        public string getSystemSendEmaiID(out string tcDefSendEmailId)
        {
            // A missing setting gives "", which is both returned and written to the out parameter.
            tcDefSendEmailId = WebConfigVal(User, "FromEmail") ?? "";
            return tcDefSendEmailId;
        }

        /// <summary>Marks the file's trades (lines tradeid|client|contract no|rate) that the filters keep institutional at their rate, keeping the market rate;
        /// the trades of mCashrestlist go back to the market rate; then the turnover brokerage when asked.</summary>
        public string ExProcDataUpdation(string tcfilename, string tcExchcode, string tcgroupcode, int tnvallan, DateTime tdSaudadate, string tcScripcode, string tcScripname, string tcBuysell, string tcSaudatype, string tcOperation, int tnProduct, int tnSubProduct, string tcOldClientid, int tnBlockdeal, int tnAllturnbrokY, List<OrderTradeDet> mCashrestlist, bool tbCashsegment, int tnOldinstmrk, bool tbRunTurnoverBrokerage, bool tbTurnAutoreinitialize, string tcClearexchcode, string tcClearbooktypecode, string tcClearbooktype, int tnClearvallan, int tnClearingmethod)
        {
            // Runs one update per uploaded line, with the line's trade id as the only id in
            // TradeFilter. Each line therefore changes at most that trade, and only if it also
            // passes the exchange, book, settlement, old client, scrip, side, date and product
            // filters. The set clauses read the row's old values, so marketrate takes the rate
            // before :rate replaces it, and a trade already marked keeps its first market rate.
            // The contract number must parse as an int and the rate with a dot decimal point; a
            // bad line throws and leaves the later lines unprocessed.
            int marked = ReadUpload(tcfilename).Sum(line => ExecuteNonQuery(@"update trades t set instmark = 1, clientcode = :client, contractno = :cno,
 marketrate = coalesce(marketrate, rate), rate = :rate where" + TradeFilter + OnDate + OfProduct, Filter(tcExchcode, tcgroupcode, tnvallan, tcOldClientid, tcScripcode, tcBuysell, line[0].Trim(),
                Param(":client", line[1].Trim()), Param(":cno", int.Parse(line[2])), Param(":rate", decimal.Parse(line[3], System.Globalization.CultureInfo.InvariantCulture)),
                Param(":d", tdSaudadate.Date), Param(":prod", tnProduct))));
            // Puts the listed trades back to their stored market rate, leaving marketrate and the
            // mark in place. A null or empty list becomes "-" and restores nothing.
            Restore("", "", 0, "", "", "", Ids((mCashrestlist ?? new List<OrderTradeDet>()).Select(t => (object)t.TradeId)));
            if (tbRunTurnoverBrokerage)
                ExProcCashTurnbrok(tcExchcode, "", tcgroupcode, tnvallan, tdSaudadate, 0, 0, 0, 1, 0, "", 0, "", 0, "", 0, "", 0, "", 0, "", "", "", 0);
            // Counts the trades updated, not the lines read.
            return marked + " trades marked";
        }

        public string ExProcinstunmark(List<Institutionalsumm> mTradeList)
        {
            // Undoes a marking. The mark and contract are cleared, the saved market rate comes
            // back (a trade never marked keeps its rate), and marketrate is emptied so a later
            // marking saves the current rate afresh. An empty list becomes "-" and unmarks
            // nothing.
            return ExecuteNonQuery(@"update trades set instmark = 0, contractno = null, rate = coalesce(marketrate, rate), marketrate = null
 where firmnumber = :firm and tradeid::text = any(string_to_array(:ids, ','))", Firm, Param(":ids", Ids(mTradeList.Select(t => (object)t.TradeId)))) + " trades unmarked";
        }

        public int GetContractCancel(List<Institutionalsumm> mcontractCancelled, int tnZoomMenuUniqueID, int tnClearingmethod)
        {
            // Clears the contract number on every trade of the listed contracts. The result is the
            // number of distinct contracts that had trades, so contracts 5 and 9 with three trades
            // each update 6 rows but return 2. The update returns the old number through o.
            return Convert.ToInt32(ExecuteScalar(@"with o as (select tradeid, contractno from trades where firmnumber = :firm and contractno::text = any(string_to_array(:cnos, ','))),
 u as (update trades t set contractno = null from o where t.tradeid = o.tradeid returning o.contractno) select count(distinct contractno) from u",
                Firm, Param(":cnos", Ids(mcontractCancelled.Select(c => (object)c.ContractNo)))));
        }

        public clsZipFile GetInstnetrate(string tcExchangecode, string tcBooktypecode, string tcNewClientCode, string tcScripCode, string tcBuySell, Double tnMarket, int tnQuantity, DateTime tdtrandate, int tnProduct)
        {
            // The percentage comes from the client's row for the scrip and exchange; it is 0 when
            // there is none, because max over no rows is null. The net rate adds the percentage
            // for B and subtracts it for anything else: market 200 at 0.5% gives 201 for a buy and
            // 199 for a sell. With 100 shares the brokerage is 200 * 100 * 0.5 / 100 = 100.
            return ToZipFile(GetDataTable(@"select :market as marketrate, coalesce(max(brokerage), 0) as brokpct, round(:market * :qty * coalesce(max(brokerage), 0) / 100, 4) as brokerage,
 round(:market * (1 + case when upper(:bs) = 'B' then 1 else -1 end * coalesce(max(brokerage), 0) / 100), 4) as netrate
  from clientscripbrokerage where firmnumber = :firm and clientcode = :client and scripcode = :scrip and exchangecode = :exch",
                Firm, Param(":market", (decimal)tnMarket), Param(":qty", tnQuantity), Param(":bs", tcBuySell ?? ""), Param(":client", tcNewClientCode ?? ""),
                Param(":scrip", tcScripCode ?? ""), Param(":exch", tcExchangecode ?? "")));
        }

        public clsZipFile Getcustmrkup(string tcClientfilter, DateTime tdTransactiondate, string tcCashclientfilter, string tcTrantype)
        {
            // tcClientfilter takes precedence, and tcCashclientfilter is used only when it is null
            // or empty. When both are empty, every client of the date is listed. An empty
            // tcTrantype takes every saudatype.
            return ToZipFile(GetDataTable(@"select m.clientcode, c.clientname, c.custodiancode, m.saudatype, m.markup from custodianmarkup m
  join clientmaster c on c.firmnumber = m.firmnumber and c.clientcode = m.clientcode
 where m.firmnumber = :firm and m.trandate = :d and (:clients = '' or m.clientcode = any(string_to_array(:clients, ','))) and (:type = '' or m.saudatype = :type)
 order by m.clientcode", Firm, Param(":d", tdTransactiondate.Date), Param(":clients", string.IsNullOrEmpty(tcClientfilter) ? tcCashclientfilter ?? "" : tcClientfilter),
                Param(":type", tcTrantype ?? "")));
        }

        /// <summary>Saves the markups of the file, lines client|markup.</summary>
        public string UpdtCustMrksum(string tcFilename, string tcSaudaType, DateTime TdTrandate, int tnClearingexchange)
        {
            // Upserts one row per line, so a client that already has a markup for the date and
            // type is overwritten and reloading a file leaves one row each. The markup must parse
            // with a dot decimal point. The total counts inserts and updates alike.
            return ReadUpload(tcFilename).Sum(line => ExecuteNonQuery(@"insert into custodianmarkup (firmnumber, clientcode, trandate, saudatype, markup) values (:firm, :client, :d, :type, :markup)
 on conflict (firmnumber, clientcode, trandate, saudatype) do update set markup = excluded.markup", Firm, Param(":client", line[0].Trim()), Param(":d", TdTrandate.Date),
                Param(":type", tcSaudaType ?? ""), Param(":markup", decimal.Parse(line[1], System.Globalization.CultureInfo.InvariantCulture)))) + " markups saved";
        }

        /// <summary>Each trade's brokerage = its value at the rate of the slab that its client's turnover in the trades filtered (of the date and family; no custodial ones when asked) falls in.</summary>
        public string ExProcCashTurnbrok(string tcExchcode, string tcBooktype, string tcBooktypecode, int tnVallan, DateTime tdTrandate, int tnOptionpremiumcheck, int tnIgnorecustodiantrad, int tnManualoverride, int tnOnlyInst, int tnOnlyFamily, string tcStartfamily, int tnOnlyClient, string tcStartClient, int tnOnlyScrip, string tcStartscrip, int tnInstitutionalmarket, string tcOptionType, int tnSourceFlag, string tcSourceTable, int tnTargetFlag, string tcTargetTable, string tcStartCode, string tcEndCode, int tnClearingmethod)
        {
            // These conditions are used twice, once to total turnover and again to choose the
            // trades to update. As a result, only trades inside the filter are repriced, and only
            // their value decides the slab. The family test works only when tnOnlyFamily is 1.
            string where = TradeFilter + OnDate + InstOnly +
                " and (:fam = '' or t.clientcode in (select clientcode from clientmaster where firmnumber = :firm and familycode = :fam))";
            // Turnover is the sum of absolute trade values per client. The slab is the one with
            // slabfrom <= turnover < slabto, coded for the client and the exchange, with no option
            // type or the one given; when several match, the highest percentage wins. For example,
            // turnover of 2,500,000 in a 1,000,000–5,000,000 slab at 0.05% makes a trade worth
            // 100,000 cost 50. Clients without a slab keep their brokerage, and an empty exchange
            // matches only slabs with an empty exchange code.
            return ExecuteNonQuery(@"with tv as (select t.clientcode, sum(abs(t.quantity * t.rate)) as turnover from trades t where" + where + @" group by t.clientcode),
 r as (select tv.clientcode, max(b.brokerage) as pct from tv join turnoverbrokerage b on b.firmnumber = :firm and b.code = tv.clientcode and b.exchangecode = :exch
   and b.optiontype in ('', :opt) and tv.turnover >= b.slabfrom and tv.turnover < b.slabto group by tv.clientcode)
 update trades t set brokerage = round(abs(t.quantity * t.rate) * r.pct / 100, 4) from r where t.clientcode = r.clientcode and" + where,
                Filter(tcExchcode, tcBooktypecode, tnVallan, tnOnlyClient == 1 ? tcStartClient : "", tnOnlyScrip == 1 ? tcStartscrip : "", "", "",
                    Param(":inst", tnOnlyInst), Param(":opt", tcOptionType ?? ""), Param(":d", tdTrandate.Date), Param(":igc", tnIgnorecustodiantrad),
                    Param(":fam", tnOnlyFamily == 1 ? tcStartfamily ?? "" : ""))) + " trades' brokerage recomputed";
        }

        /// <summary>
        /// Sets each matching trade's rate back to its marketrate, skipping trades without one, and
        /// leaves marketrate and the mark unchanged. A strike of 0 switches the strike test off.
        /// Returns the number of rows changed.
        /// </summary>
        int Restore(string exch, string book, int settl, string client, string scrip, string bs, string ids = "", double strike = 0)
        {
            return ExecuteNonQuery("update trades t set rate = t.marketrate where t.marketrate is not null and (:strike = 0 or t.strikeprice = :strike) and" + TradeFilter,
                Filter(exch, book, settl, client, scrip, bs, ids, Param(":strike", (decimal)strike)));
        }

        public string ExProcCashRestoremarket(string tcExchcode, string tcBooktype, string tcBooktypecode, int tnVallan, string tcClientcode, string tcScripcode, string tcBuySell, int tninstitutionlot, int tninstitutionmarker, int tnBlockdeal, string tcOptionType, int tnSourceFlag, string tcSourceTable, int tnTargetFlag, string tcTargetTable, int tnClearingmethod)
        {
            // A null client or scrip becomes "-" rather than "", so a missing value narrows the
            // restore to the code "-" instead of widening it to every code.
            return Restore(tcExchcode, tcBooktypecode, tnVallan, tcClientcode ?? "-", tcScripcode ?? "-", tcBuySell) + " trades restored to market rate";
        }

        public string ExecuteProcFoRestoremarket(string tcExchcode, string tcBooktypecode, int tnSettlement, string tcClientcode, string tcScripcode, string tcBuySell, int tninstitutionmarker, Double tnStrikePrice, string tcOptiontype, int tnSourceFlag, string tcSourceTable, int tnTargetFlag, string tcTargetTable, int tnFlag)
        {
            // Like the cash restore, but a non-zero strike price must also match.
            return Restore(tcExchcode, tcBooktypecode, tnSettlement, tcClientcode ?? "-", tcScripcode ?? "-", tcBuySell, "", tnStrikePrice) + " trades restored to market rate";
        }

        /// <summary>Restores the trades of the file (a trade id a line) of the date (institutional ones, no custodial ones, when asked) to the market rate; the lot variation is what their value changes by.</summary>
        public string ExProcTurnbrokrestoremktproc(string tcOption, string tcxmlfile, DateTime tdTrandate, int tnOptionpremiumcheck, int tnIgnorecustodiantrad, int tnManualoverride, int tnOnlyInst, string tcOptionType, int lnTerminalfilter, int lnCtclTerminalfilter, string tcStartTime, string tcEndTime, int tnClearingmethod)
        {
            // o records each trade's variation, (rate - marketrate) * quantity, before u resets
            // the rate. u runs even though the final select reads only o. For example, 100 bought
            // at 10.50 against a market rate of 10.00 gives 50, and the same sold (quantity -100)
            // gives -50. The sum is 0 when nothing matches, including an empty file, which becomes
            // "-".
            return "Lot variation " + Convert.ToDecimal(ExecuteScalar(@"with o as (select t.tradeid, (t.rate - t.marketrate) * t.quantity as v from trades t where t.marketrate is not null and" + TradeFilter + OnDate + InstOnly + @"),
 u as (update trades t set rate = t.marketrate from o where t.tradeid = o.tradeid) select coalesce(sum(v), 0) from o", Filter("", "", 0, "", "", "", FileIds(tcxmlfile),
                Param(":d", tdTrandate.Date), Param(":inst", tnOnlyInst), Param(":igc", tnIgnorecustodiantrad)))).ToString("0.00");
        }

        /// <summary>The trades of the file (a trade id a line), each with its share, by quantity, of the brokerage amount.</summary>
        public clsZipFile getLotbrok(string tcXmlfile, double tnBrokerageamount)
        {
            // Each trade's share is amount * |quantity| / total |quantity| of all rows returned,
            // since over () spans the whole result. For example, 1000 spread over quantities 300
            // and -100 gives 750 and 250.
            return ToZipFile(GetDataTable(@"select t.tradeid, t.clientcode, t.scripcode, t.quantity, t.rate, round(:amount * abs(t.quantity) / sum(abs(t.quantity)) over (), 4) as brokerage
  from trades t where" + TradeFilter, Filter("", "", 0, "", "", "", FileIds(tcXmlfile), Param(":amount", (decimal)tnBrokerageamount))));
        }

        /// <summary>Stores the brokerage of the file's trades, lines tradeid|brokerage.</summary>
        public string setLotbrok(string tcXmlfile, bool tlTerminal, int tnClearingmethod)
        {
            // Each line needs an integer trade id and a dot-decimal brokerage. An id that is
            // unknown, or belongs to another firm, updates nothing and adds 0.
            return ReadUpload(tcXmlfile).Sum(line => ExecuteNonQuery("update trades set brokerage = :brok where firmnumber = :firm and tradeid = :id", Firm,
                Param(":id", int.Parse(line[0])), Param(":brok", decimal.Parse(line[1], System.Globalization.CultureInfo.InvariantCulture)))) + " trades updated";
        }

        public clsZipFile getorderandtrade(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcClientCode, string tcScripCode, int tnBlockdeal, int tnInstMark, string tcBuySell, Double tnStrikeprice, string tcOptiontype, bool tbCashSegment, string tcMenuOptiontype, int tnProductcode, string tcTerminal, string tcCtclTerminalid, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            // One row per trade next to its order. OrderFilter limits rows to the cash or non-cash
            // segment according to tbCashSegment, and to the terminal or CTCL terminal id when
            // given.
            return ToZipFile(GetDataTable("select o.orderno, o.ordertime, o.quantity as orderqty, o.rate as orderrate, t.tradeid, t.quantity, t.rate" + OrderJoin + TradeFilter + OrderFilter + " order by o.orderno, t.tradeid",
                Orders(tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tcBuySell, tbCashSegment, tnInstMark, tnProductcode, tcTerminal, tcCtclTerminalid)));
        }

        public clsZipFile getorderwisedet(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcClientCode, string tcScripCode, int tnBlockdeal, int tnInstitutionallot, string tcBuySell, Double tnStrikeprice, string tcOptiontype, bool tbCashSegment, string tcMenuOptiontype, out string tcXMLFileName, int tnProductcode, string tcTerminal, string tcCtclTerminalid, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            // Per order: trade count, total absolute traded quantity and quantity-weighted average
            // rate. The institutional switch is passed as 0, so marked and unmarked trades both
            // count.
            DataTable rows = GetDataTable(@"select o.orderno, o.clientcode, o.scripcode, o.quantity as orderqty, count(*) as trades, sum(abs(t.quantity)) as tradeqty,
 round(sum(abs(t.quantity) * t.rate) / sum(abs(t.quantity)), 4) as avgrate" + OrderJoin + TradeFilter + OrderFilter + " group by o.orderno, o.clientcode, o.scripcode, o.quantity order by o.orderno",
                Orders(tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tcBuySell, tbCashSegment, 0, tnProductcode, tcTerminal, tcCtclTerminalid));
            // The report is written from a copy, so the report writer gets its own table, separate
            // from the one handed to ToZipFile.
            clsZipFile file = WriteReportFile(rows.Copy(), "Orderwise.xml", "Orderwise.xml", null);
            // The XML name is "" when no report file came back.
            tcXMLFileName = file == null ? "" : file.ZipName;
            return ToZipFile(rows);
        }

        public clsZipFile getCumuClienttraddet(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcClientCode, string tcScripCode, int tnBlockdeal, int tnInstmark, string tcBuySell, double tnStrikeprice, string tcOptiontype, bool tbCashSegment, string tcMenuOptiontype, int tnProductcode, string tcTerminal, string tcCtclTerminalid, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            // A running total of order quantity in order-time order, with ties broken by order
            // number. An order qualifies when any of its trades passes the filters, and the total
            // covers only the qualifying orders.
            return ToZipFile(GetDataTable(@"select orderno, ordertime, scripcode, quantity, sum(quantity) over (order by ordertime, orderno) as cumulative from instorder
 where firmnumber = :firm and orderno in (select t.orderno from trades t where" + TradeFilter + OrderFilter + ") order by ordertime, orderno",
                Orders(tcExchangecode, tcBooktypecode, tnSettlement, tcClientCode, tcScripCode, tcBuySell, tbCashSegment, tnInstmark, tnProductcode, tcTerminal, tcCtclTerminalid)));
        }

        /// <summary>The contract notes of the contracts listed (their trades, of the product unless entire), written as XML when tcOutput asks for it, else CSV (in copies); lcXmlFile names the file.</summary>
        public clsZipFile ExContractPrint(List<Institutionalsumm> _ListContract, DateTime tdTrandate, int tnInstrateupdate, string tcOutput, int tnIgnoresubbroker, int tnIgnoreeconfirm, int tnIgnoreFamily, string tcScripfilter, int tnPrintbouncedcontract, string tcClientfilter, int tnOnlyfailures, int tnSortorder, int tnNewFormat, int tnUseStrikeprice, string tcOptionname, out string lcXmlFile, bool tblasttradedt, int tnNoofCopies, int tnGSTContract, string tcBuysellindicator, int tnEnableclearcorp, int tnentireproduct, int tnproductcode, bool tlTerminal, bool tlCtclTerminal, string tcStarttime, string tcEndtime, int tnClearingmethod, int tnPrintAnnx, int tnPrintsummary)
        {
            // Takes only the trades of the listed contracts, optionally narrowed by the client and
            // scrip filters. tnentireproduct 1 binds product 0, which OfProduct treats as every
            // product. An empty contract list becomes "-" and gives no rows.
            DataTable rows = GetDataTable(@"select t.contractno, t.clientcode, c.clientname, t.tradedate, t.scripcode, t.quantity, t.rate, t.brokerage
  from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode
 where" + TradeFilter + OfProduct + " and t.contractno::text = any(string_to_array(:cnos, ',')) order by t.contractno, t.tradeid",
                Filter("", "", 0, tcClientfilter, tcScripfilter, "", "", Param(":cnos", Ids(_ListContract.Select(c => (object)c.ContractNo))), Param(":prod", tnentireproduct == 1 ? 0 : tnproductcode)));
            // Any output text containing "XML" in any case selects XML. Anything else, null
            // included, gives CSV.
            bool xml = (tcOutput ?? "").ToUpper().Contains("XML");
            // The name is "Contract_" followed by the trade date as yyyyMMdd and the extension;
            // tnNoofCopies is passed on to PrintFile.
            clsZipFile file = PrintFile(rows, "Contract_" + tdTrandate.ToString("yyyyMMdd") + (xml ? ".xml" : ".csv"), xml ? 2 : 1, "Contract", null, out _, null, tnNoofCopies);
            // lcXmlFile holds the file name whichever format was written, and is "" when PrintFile
            // returned null.
            lcXmlFile = file == null ? "" : file.ZipName;
            return file;
        }

        /// <summary>The institutional trades of the settlement, with confirmed Y for those listed (a trade id a line) in the exchange's response file.</summary>
        public clsZipFile getBse6a7afile(string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdtrandate, string tcExchangeOperation, string tcOddlotbooktypecode, int tnOddlotsettlement, string tcResponsefile, out string tcBSE6a7afile, out clsZipFile vFileDetail, bool IsZoomCall, string[] tcZoomMenuDetails, string tcT1booktypecode, int tnT1Settlement, string tcOddlotT1booktypecode, int tnT1OddlotSettlement, int tnClearingmethod)
        {
            // Without a response file the confirmed list is "", so every trade shows N. An empty
            // response file becomes "-", which also leaves every trade N.
            string confirmed = string.IsNullOrEmpty(tcResponsefile) ? "" : FileIds(tcResponsefile);
            // Limited to the institutional trades of the exchange, book type, settlement and date;
            // the confirmation flag is added per trade id.
            DataTable rows = GetDataTable("select s.*, case when s.tradeid::text = any(string_to_array(:confirmed, ',')) then 'Y' else 'N' end as confirmed from (" + InstSql + TradeFilter + OnDate + ") s order by s.tradeid",
                Filter(tcExchangecode, tcBooktypecode, tnSettlement, "", "", "", "", Param(":confirmed", confirmed), Param(":d", tdtrandate.Date)));
            // The export name carries the settlement number.
            return Export(rows, "BSE6A7A_" + tnSettlement + ".txt", out tcBSE6a7afile, out vFileDetail);
        }

        /// <summary>The Omgeo blocks: the settlement's institutional trades summed per client, scrip and side.</summary>
        public clsZipFile getBlockOmgeoCl(string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdtrandate, string tcExchangeOperation, out string tcBlockOmgeo, out clsZipFile vFileDetail, int tnBlockfile, int tnMenuUniqueID, string tcCashsettlementfilter, bool tlLastTradetime, int tnClearingexchange)
        {
            // Per client, custodian, scrip and side: absolute quantity, weighted average rate and
            // trade count. Rows are limited to the date and to the settlements that
            // tcCashsettlementfilter yields through Keys.
            DataTable rows = GetDataTable(@"select clientcode, custodiancode, scripcode, case when quantity > 0 then 'B' else 'S' end as buysell, sum(abs(quantity)) as quantity,
 round(sum(abs(quantity) * rate) / sum(abs(quantity)), 4) as avgrate, count(*) as trades from (" + InstSql + TradeFilter + OnDate + " and " + bllTransactionDeletion.SettlementIn + ") s group by 1, 2, 3, 4 order by 1, 3, 4",
                Filter(tcExchangecode, tcBooktypecode, tnSettlement, "", "", "", "", Param(":d", tdtrandate.Date), Param(":setl", bllTransactionDeletion.Keys(tcCashsettlementfilter))));
            return Export(rows, "OMGEO_BLOCK_" + tnSettlement + ".txt", out tcBlockOmgeo, out vFileDetail);
        }

        /// <summary>The trades that the settlement's Omgeo blocks break up into, also written to tcFilename when given.</summary>
        public clsZipFile GetOmgeoBreak(string tcExchangecode, string tcBookType, string tcBooktypecode, int tnSettlement, DateTime TdTrandate, string tcFilename, int tnClearingExchange)
        {
            // Institutional trades of the exchange, book type, settlement and date, ordered by
            // client, scrip and trade id.
            DataTable rows = Inst(tcExchangecode, tcBooktypecode, tnSettlement, date: TdTrandate);
            // The file is written only when a name is given and rows exist. Its result is
            // discarded, and the grid data is returned.
            if (!string.IsNullOrEmpty(tcFilename) && rows.Rows.Count > 0)
                WriteExportFile(SafeFileName(tcFilename, "OMGEO_BREAKUP.txt"), rows, "|", false);
            return ToZipFile(rows);
        }

        /// <summary>The level records of one block, tcMainstring client|scrip.</summary>
        public clsZipFile GetOmgeolevelrecdetails(string tcMainstring)
        {
            // A value without a pipe is the client alone, with no scrip filter. Null gives an
            // empty client, which switches the client test off and lists institutional trades of
            // every client and date.
            string[] block = (tcMainstring ?? "").Split('|');
            return ToZipFile(Inst("", "", 0, block[0], block.Length > 1 ? block[1] : ""));
        }

        /// <summary>Writes the listed institutional trades of the date and settlements (all of the clients filtered when none is listed) into one file for each client's STP provider;
        /// each count is the clients in its file (only tcExportforprovider's when it names one), less tcExCashsettlementfilter's settlements. The trades take the batch number.</summary>
        public clsZipFile GetSTClient(string tcCashsettlementfilter, string tcExCashsettlementfilter, string tcClientfilter, DateTime tdTransactiondate, string tcFileformat, int tnBatchno, string tcExportforprovider, string tcfilepathforFT, string tcfilepathforNSDL, string tcfilepathforNSEIT, bool tbCashsegment, List<Institutionalsumm> mlist, out int tnFTcount, out int tnNSDLcount, out int tnNSEITcount, out clsZipFile tcFTfilename, out clsZipFile tcNSDLfilename, out clsZipFile tcNSEITfilename, int tnSinglestp, int tnNewformat, int tnIgnoretradebrkup, int tnClearingmethod)
        {
            // Takes the trades of the date in the settlements of tcCashsettlementfilter, minus
            // those whose exchange|book|settlement key is among tcExCashsettlementfilter's keys.
            // "is not true" keeps a trade when the exclusion test is false or null. With no trade
            // list, every institutional trade passing the client filter qualifies.
            DataTable rows = GetDataTable(InstSql + TradeFilter + " and t.tradedate = :d and " + bllTransactionDeletion.SettlementIn +
                " and (t.exchangecode || '|' || t.booktypecode || '|' || t.settlementno = any(string_to_array(:ex, ','))) is not true order by t.clientcode, t.scripcode, t.tradeid",
                Filter("", "", 0, tcClientfilter, "", "", mlist == null || mlist.Count == 0 ? "" : Ids(mlist.Select(t => (object)t.TradeId)), Param(":d", tdTransactiondate.Date),
                    Param(":setl", bllTransactionDeletion.Keys(tcCashsettlementfilter)), Param(":ex", bllTransactionDeletion.Keys(tcExCashsettlementfilter))));
            var counts = new int[3];
            var files = new clsZipFile[3];
            // Slot i of counts and files follows providers[i], and names gives the matching file
            // path.
            string[] providers = { "FT", "NSDL", "NSEIT" }, names = { tcfilepathforFT, tcfilepathforNSDL, tcfilepathforNSEIT };
            for (int i = 0; i < 3; i++)
            {
                DataTable part = rows.Clone();
                foreach (DataRow row in rows.Rows)
                    if (Convert.ToString(row["stpprovider"]) == providers[i] && (!providers.Contains(tcExportforprovider) || tcExportforprovider == providers[i]))
                        part.ImportRow(row);
                // Counts distinct clients, not trades, so three trades of one client count 1.
                counts[i] = part.Rows.Cast<DataRow>().Select(r => r["clientcode"]).Distinct().Count();
                // An empty slot gets no file and a null result.
                files[i] = counts[i] == 0 ? null : WriteExportFile(SafeFileName(names[i], providers[i] + "_STP.txt"), part, ",", false);
            }
            // Every selected trade gets the batch number, whether or not it went into a provider
            // file. When nothing was selected, Ids gives "-" and no trade is updated.
            ExecuteNonQuery("update trades t set stpbatchno = :batch where" + TradeFilter, Filter("", "", 0, "", "", "", Ids(rows.Rows.Cast<DataRow>().Select(r => r["tradeid"])), Param(":batch", tnBatchno)));
            tnFTcount = counts[0]; tnNSDLcount = counts[1]; tnNSEITcount = counts[2];
            tcFTfilename = files[0]; tcNSDLfilename = files[1]; tcNSEITfilename = files[2];
            return ToZipFile(rows);
        }

        /// <summary>Lines: tradeid|brokerage; trades of the date (any when none).</summary>
        public string UpdateBulkbrokerage(string tcXmlfilename, DateTime tdTransactiondate, bool tlProductchange, int tnProductcode, bool tlCashSegment, bool tlClientcodechange, string tcClientcode, bool tlTerminal, string tcStarttime, string tcEndtime, int tnClearingmethod)
        {
            // Client code and product are replaced only when their flags are true; otherwise they
            // are kept, and the product is stored as text. A default date updates the trade
            // whatever its date. Each line needs an integer id and a dot-decimal brokerage.
            return ReadUpload(tcXmlfilename).Sum(l => ExecuteNonQuery(@"update trades set brokerage = :brok, clientcode = case when :cc then :client else clientcode end,
 productcode = case when :pc then :prod else productcode end where firmnumber = :firm and tradeid = :id and (:d = '0001-01-01' or tradedate = :d)", Firm, Param(":id", int.Parse(l[0])), Param(":d", tdTransactiondate.Date),
                Param(":brok", decimal.Parse(l[1], System.Globalization.CultureInfo.InvariantCulture)), Param(":cc", tlClientcodechange), Param(":client", tcClientcode ?? ""),
                Param(":pc", tlProductchange), Param(":prod", tnProductcode.ToString()))) + " trades updated";
        }

        public string UpdateOmgeoblock(List<Institutionalsumm> mList, DateTime tdTransactionDate, int tnMenuUniqueID)
        {
            // Only trades already marked institutional get the block date. The ids are bound as an
            // array, so an empty list matches nothing.
            return ExecuteNonQuery("update trades set omgeoblockdate = :d where firmnumber = :firm and instmark = 1 and tradeid = any(:ids)", Firm, Param(":d", tdTransactionDate.Date),
                Param(":ids", mList.Select(t => t.TradeId).ToArray())) + " trades blocked";
        }

        /// <summary>Lines: trade ids, of the date (any when none). The brokerage is tnBrokerage % of the value when tcBroktype is P, else tnBrokerage a share.</summary>
        public clsZipFile getBulkbrokeragedet(string tcXmlfilename, double tnBrokerage, string tcBroktype, string tcOptionname, string tcBrokcode, DateTime tdTransactiondate, bool tlProductchange, int tnProductcode, bool tlCashSegment, bool tlClientcodechange, string tcClientcode, int tnIgnoreSpecialInd, bool tlTerminal, string tcStarttime, string tcEndtime, int tnClearingexchange)
        {
            // Computes new brokerage without saving it. With a type starting with P in any case,
            // the brokerage is |quantity| * rate / 100 * tnBrokerage; otherwise it is |quantity| *
            // tnBrokerage. For example, 200 shares at 50 with 0.1 gives 10 as a percentage and 20
            // per share. Client and product show their replacements only when the matching flag is
            // true.
            return ToZipFile(GetDataTable(@"select tradeid, case when :cc then :client else clientcode end as clientcode, case when :pc then :prod else productcode end as productcode,
 scripcode, quantity, rate, brokerage as oldbrokerage, round(abs(quantity) * case when upper(:type) like 'P%' then rate / 100 else 1 end * :brok, 4) as brokerage
  from trades t where" + TradeFilter + OnDate + " order by t.tradeid", Filter("", "", 0, "", "", "", FileIds(tcXmlfilename), Param(":d", tdTransactiondate.Date), Param(":brok", (decimal)tnBrokerage), Param(":type", tcBroktype ?? ""),
                    Param(":cc", tlClientcodechange), Param(":client", tcClientcode ?? ""), Param(":pc", tlProductchange), Param(":prod", tnProductcode.ToString()))));
        }

        public clsZipFile getProduct()
        {
            // Delegates to bllAutoDematModification for the same user.
            return new bllAutoDematModification(User).getproductdetails();
        }
    }
}
