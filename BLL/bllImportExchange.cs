/*
 * Imports exchange, settlement and depository files into the firm's tables, and exports close-out,
 * client-scrip and brought-forward data. Most import methods hand one SQL insert or upsert to the
 * private Import loop. Import binds each selected file's line fields as :f0, :f1 and so on, logs
 * the file to fileimpexp through Log, and sets the file's ErrorFlag. CommodityPosition does the
 * same for one option, with a delete-then-insert. SetupRows builds the file list for a date from
 * exchangeimport and reads fileimpexp to unselect files already imported, so the log written after
 * a successful import shapes the next listing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllImportExchange : bllBase
    {
        public bllImportExchange(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Calls Param on every read with the user's firm number; statements bind it as :firm.
        /// </summary>
        OracleParameter Firm => Param(":firm", User.FirmNumber);

        /// <summary>
        /// Writes one fileimpexp row per file handled: kind "I" for imports, "E" for exports. A
        /// null option, exchange or group is stored as an empty string.
        /// </summary>
        int Log(string kind, string option, string exch, string grp, DateTime day, string file, int rows)
        {
            return ExecuteNonQuery("insert into fileimpexp (firmnumber, kind, optionname, exchangecode, groupcode, transdate, filename, rowsread) values (:firm, :kind, :opt, :exch, :grp, :d, :file, :n)",
                Firm, Param(":kind", kind), Param(":opt", option ?? ""), Param(":exch", exch ?? ""), Param(":grp", grp ?? ""), Param(":d", day.Date), Param(":file", file), Param(":n", rows));
        }

        /// <summary>Reads each selected file's lines (split at '|', bound as :f0, :f1, ...) through sql, with :firm, :exch, :grp, :vallan and :tdate (date, else the file's DOPDATE);
        /// logs the file and sets its ErrorFlag: "F" when read, else why not (gathered in error). Returns the files.</summary>
        clsZipFile Import(List<ExchSpanMarginSC> files, string option, string sql, ref string error, DateTime? date = null, string mark = "F")
        {
            // Unselected files are left untouched, including their ErrorFlag. A file that throws
            // is recorded, and the loop goes on to the next one.
            foreach (ExchSpanMarginSC f in files.Where(x => x.Nselect))
                try
                {
                    // An explicit date wins over the file's DOPDATE, and an unset DOPDATE falls
                    // back to today; only the date part is kept.
                    DateTime day = (date ?? (f.DOPDATE == default ? DateTime.Today : f.DOPDATE)).Date;
                    // Each line runs sql once with the fixed parameters plus one trimmed :f<i> per
                    // field. For example, "C1|ABC|10|99.5" binds :f0 C1, :f1 ABC, :f2 10 and :f3
                    // 99.5. rows is the sum of rows affected over all lines, not the number of
                    // lines.
                    int rows = ReadUpload(f.NEWFILENAME).Sum(r => ExecuteNonQuery(sql, new[] { Firm, Param(":exch", f.EXCHCODE ?? ""), Param(":grp", f.GROUPCODE ?? ""),
                        Param(":vallan", f.VALLAN), Param(":tdate", day), Param(":napp", f.NAPPROVEDSCRIPS), Param(":ncoll", f.NCOLLSCRIPS), Param(":valf", f.NVALUFACTR),
                        Param(":mf", f.NMUTUALFUNDHC), Param(":col", f.NAPPCOLHAIRCUT), Param(":exh", f.NEXCHHAIRCUT), Param(":t2t", f.NT2TSCRIP), Param(":nifty", f.NNIFTYSCRIP) }
                        .Concat(r.Select((v, i) => Param(":f" + i, v.Trim()))).ToArray()));
                    // Reached only when every line succeeded. A file that threw is never logged,
                    // so SetupRows lists it as selected again for that date.
                    Log("I", option, f.EXCHCODE, f.GROUPCODE, day, f.NEWFILENAME, rows);
                    f.ErrorFlag = mark;
                }
                catch (Exception ex)
                {
                    // The exception message becomes the flag, so a flag other than the option's
                    // mark signals failure; error gains one "file: message" line per failed file.
                    f.ErrorFlag = ex.Message;
                    error += f.NEWFILENAME + ": " + ex.Message + Environment.NewLine;
                }
            // Returns the whole list, selected or not, with the flags as updated.
            return ToZipFile(files);
        }

        clsZipFile Import(List<ExchSpanMarginSC> files, string option, string sql, DateTime? date = null)
        {
            // The gathered error text is dropped here; callers of this overload see failures only
            // through each file's ErrorFlag.
            string error = "";
            return Import(files, option, sql, ref error, date);
        }

        public clsZipFile GetExchangeDetails(string OptionName)
        {
            // The configured files of the option, ordered by exchange and group.
            return ToZipFile(GetDataTable("select exchangecode, groupcode, groupname, filename from exchangeimport where firmnumber = :firm and optionname = :opt order by 1, 2",
                Firm, Param(":opt", OptionName ?? "")));
        }

        /// <summary>The option's files for the date, in the settlement the date falls in; those imported for the date already unselected, with ErrorFlag "F".</summary>
        public clsZipFile getImportExchangeTransdate(DateTime tdTransactiondate, string OptionName)
        {
            // -1 turns off the provisional filter in SetupRows.
            return ToZipFile(SetupRows(tdTransactiondate, OptionName, -1));
        }

        /// <summary>STT files (options STT, PDF): lines "client|stt"; VaR files (VARC, VAR_IMPORT): lines "scrip|var %", the haircut var % times the valuation factor;
        /// else lines "client|scrip|quantity|rate" into the exchange's trades of the settlement. A read file's ErrorFlag is the mark its option's caller reads:
        /// "*" (PDF), "SUCCESS" (STAMP_IMPORT, VAR_IMPORT), else "F".</summary>
        public clsZipFile ImportExchange(List<ExchSpanMarginSC> lstExch, string OptionName, ref string lcError)
        {
            // Commodity positions replace the earlier rows instead of adding to them, so they take
            // their own path rather than Import.
            if (OptionName == "Sp_ImportCommodityPosition")
                return CommodityPosition(lstExch, OptionName, ref lcError);
            string o = OptionName ?? "";
            // Exact option names choose the statement; any other name, including null, loads
            // trades. A VaR line's haircut is the var % times NVALUFACTR, e.g. 12.5 and 1.5 give
            // 18.75. The mark passed on is "*" for PDF, "SUCCESS" for any name ending in _IMPORT,
            // else "F".
            return Import(lstExch, OptionName, o == "STT" || o == "PDF" ? "insert into exchangestt values (:firm, :exch, :grp, :vallan, :tdate, :f0, cast(:f1 as numeric))"
                : o == "VARC" || o == "VAR_IMPORT" ? @"insert into scripvarmargin values (:firm, :exch, :tdate, :f0, cast(:f1 as numeric), cast(:f1 as numeric) * :valf, :mf, :col, :exh, :t2t, :nifty)
 on conflict (firmnumber, exchangecode, transdate, scripcode) do update set varrate = excluded.varrate, haircut = excluded.haircut, mfhaircut = :mf, colhaircut = :col, exchhaircut = :exh, t2t = :t2t, nifty = :nifty"
                : "insert into exchangetrade values (:firm, :exch, :grp, :vallan, :tdate, :f0, :f1, cast(:f2 as numeric), cast(:f3 as numeric))", ref lcError, null, o == "PDF" ? "*" : o.EndsWith("_IMPORT") ? "SUCCESS" : "F");
        }

        /// <summary>Lines "scrip", marked for the approved (NAPPROVEDSCRIPS) and collateral (NCOLLSCRIPS) lists.</summary>
        public clsZipFile ImportIlliquid(List<ExchSpanMarginSC> lstExch, string OptionName, DateTime dtTransaction, ref string lcError)
        {
            // The fixed date loads every file of the batch for dtTransaction, whatever its
            // DOPDATE. A scrip already listed for that exchange and date gets its two flags
            // overwritten.
            return Import(lstExch, OptionName, "insert into illiquidscrip values (:exch, :f0, :tdate, :napp, :ncoll) on conflict (exchangecode, scripcode, transdate) do update set approved = :napp, collateral = :ncoll", ref lcError, dtTransaction);
        }

        /// <summary>Lines "scheme|name|nav".</summary>
        public clsZipFile ImportNavDetails(List<ExchSpanMarginSC> lstExch, string OptionName, ref string lcError)
        {
            // No date argument, so each file's DOPDATE, or today, becomes the NAV date. A third
            // field that will not cast to numeric flags that file with the cast error.
            return Import(lstExch, OptionName, "insert into navrate values (:firm, :tdate, :f0, :f1, cast(:f2 as numeric)) on conflict (firmnumber, navdate, schemecode) do update set schemename = :f1, navrate = cast(:f2 as numeric)", ref lcError);
        }

        /// <summary>Lines "scrip|margin %".</summary>
        public clsZipFile ImportExposureMargin(List<ExchSpanMarginSC> lstExch, DateTime tdTransactiondate, string OptionName)
        {
            // One margin rate per firm, exchange, date and scrip; a repeated scrip keeps the last
            // line's rate.
            return Import(lstExch, OptionName, "insert into exposuremargin values (:firm, :exch, :tdate, :f0, cast(:f1 as numeric)) on conflict (firmnumber, exchangecode, transdate, scripcode) do update set marginrate = cast(:f1 as numeric)", tdTransactiondate);
        }

        /// <summary>Lines "booktype|settlement|start|end|pay-in|pay-out", dates dd/mm/yyyy.</summary>
        public clsZipFile ImportSettleMast(List<ExchSpanMarginSC> lstExch)
        {
            // nullif turns blank pay-in or pay-out fields into null, while the start and end dates
            // must parse. A settlement already in the master keeps its key and takes the file's
            // four dates.
            return Import(lstExch, "SettleMast", @"insert into settlementmaster (firmnumber, exchangecode, booktypecode, settlementno, startdate, enddate, payindate, payoutdate)
 values (:firm, :exch, :f0, cast(:f1 as integer), to_date(:f2, 'DD/MM/YYYY'), to_date(:f3, 'DD/MM/YYYY'), to_date(nullif(:f4, ''), 'DD/MM/YYYY'), to_date(nullif(:f5, ''), 'DD/MM/YYYY'))
 on conflict (firmnumber, exchangecode, booktypecode, settlementno) do update set startdate = excluded.startdate, enddate = excluded.enddate, payindate = excluded.payindate, payoutdate = excluded.payoutdate");
        }

        /// <summary>Lines "terminal|client|branch".</summary>
        public clsZipFile TerminalUpdate(List<ExchSpanMarginSC> lstExch)
        {
            // A terminal is keyed by firm and terminal code alone, so a later import from another
            // exchange reassigns it to that exchange, client and branch.
            return Import(lstExch, "TerminalUpdate", @"insert into terminalmaster (firmnumber, terminalcode, exchangecode, clientcode, branchcode) values (:firm, :f0, :exch, :f1, :f2)
 on conflict (firmnumber, terminalcode) do update set exchangecode = :exch, clientcode = :f1, branchcode = :f2");
        }

        /// <summary>Lines "internal code|name|multiplier|expiry dd/mm/yyyy".</summary>
        public clsZipFile GetMCXContract(List<ExchSpanMarginSC> lstMCXContract)
        {
            // The contract rows carry no firm number, and a known internal code has its name,
            // multiplier and expiry replaced.
            return Import(lstMCXContract, "MCXContract", @"insert into derivativemaster (internalcode, scripname, multiplier, expirydate) values (:f0, :f1, cast(:f2 as integer), to_date(:f3, 'DD/MM/YYYY'))
 on conflict (internalcode) do update set scripname = :f1, multiplier = cast(:f2 as integer), expirydate = to_date(:f3, 'DD/MM/YYYY')");
        }

        /// <summary>
        /// {0} sits inside SQL quotes and is filled by string.Format with the kind letter, so "B"
        /// gives kind 'B'. Any other brace in this text would break the formatting.
        /// </summary>
        const string DepositorySql = "insert into dematinout (firmnumber, kind, exchangecode, transdate, clientcode, scripcode, trantype, quantity) values (:firm, '{0}', :exch, :tdate, :f0, :f1, :f2, cast(:f3 as numeric))";

        /// <summary>Lines "client|scrip|type|quantity" into the demat transactions (kind B).</summary>
        public clsZipFile ImportBenTransction(DateTime tdTransDate, List<ExchSpanMarginSC> lstExch)
        {
            // Every file uses tdTransDate as the transaction date.
            return Import(lstExch, "BenTransaction", string.Format(DepositorySql, "B"), tdTransDate);
        }

        /// <summary>As ImportBenTransction, for the pool account (kind L).</summary>
        public clsZipFile ImportPoolTransction(DateTime tdTransDate, List<ExchSpanMarginSC> lstExch)
        {
            return Import(lstExch, "PoolTransaction", string.Format(DepositorySql, "L"), tdTransDate);
        }

        /// <summary>The open positions of the settlements ending on the date; _clientList those settlements (IMPORT_FLAG 1 when closed out already).</summary>
        public clsZipFile getCloseOutTranDate(DateTime tdTransactiondate, string OptionName, out List<ModSettleExchMast> _clientList)
        {
            // The EXISTS test becomes 1 or 0: 1 once any kind-F closeout row exists for that
            // settlement. Every settlement comes back with nselect true.
            _clientList = GetList<ModSettleExchMast>(@"select true nselect, exchangecode, booktypecode, settlementno, exists (select 1 from closeout c where c.firmnumber = s.firmnumber and c.kind = 'F'
 and c.exchangecode = s.exchangecode and c.booktypecode = s.booktypecode and c.settlementno = s.settlementno)::int import_flag from settlementmaster s where firmnumber = :firm and enddate = :d order by 2, 3, 4",
                Firm, Param(":d", tdTransactiondate.Date));
            // Only settlements whose end date equals the date. Client-scrip pairs whose net
            // quantity is zero are left out.
            return ToZipFile(GetDataTable(@"select exchangecode, booktypecode, settlementno, clientcode, scripcode, sum(quantity) netqty from trades join settlementmaster s using (firmnumber, exchangecode, booktypecode, settlementno)
 where firmnumber = :firm and s.enddate = :d group by 1, 2, 3, 4, 5 having sum(quantity) <> 0 order by 1, 2, 3, 4, 5", Firm, Param(":d", tdTransactiondate.Date)));
        }

        /// <summary>Closes out each selected settlement's open positions at the scrip's last rate up to the date; a file "client|scrip|quantity|rate" a settlement.</summary>
        public List<clsZipFile> focloseout(List<ExchSpanMarginSC> _listFoclose, DateTime Dtransaction)
        {
            // One export file per selected settlement, in list order.
            return _listFoclose.Where(f => f.Nselect).Select(f =>
            {
                // -sum(quantity) reverses the net position, e.g. net +100 is closed with -100. The
                // rate is the scrip's latest trade on that exchange up to the date, across all
                // settlements and clients, with tradeid breaking same-day ties. RETURNING feeds
                // the inserted rows straight into the export.
                DataTable rows = GetDataTable(@"insert into closeout (firmnumber, kind, exchangecode, booktypecode, settlementno, clientcode, scripcode, quantity, rate)
 select firmnumber, 'F', exchangecode, booktypecode, settlementno, clientcode, scripcode, -sum(quantity), (select rate from trades p where p.firmnumber = t.firmnumber and p.exchangecode = t.exchangecode and p.scripcode = t.scripcode and p.tradedate <= :d order by tradedate desc, tradeid desc limit 1)
 from trades t where firmnumber = :firm and exchangecode = :exch and booktypecode = :grp and settlementno = :vallan and tradedate <= :d group by 1, 3, 4, 5, 6, 7 having sum(quantity) <> 0
 returning clientcode, scripcode, quantity, rate", Firm, Param(":d", Dtransaction.Date), Param(":exch", f.EXCHCODE ?? ""), Param(":grp", f.GROUPCODE ?? ""), Param(":vallan", f.VALLAN));
                string name = SafeFileName("CloseOut_" + f.EXCHCODE + "_" + f.GROUPCODE + "_" + f.VALLAN + ".txt", "CloseOut.txt");
                // Logged as an export with the number of closeout rows inserted.
                Log("E", "FOCloseOut", f.EXCHCODE, f.GROUPCODE, Dtransaction, name, rows.Rows.Count);
                return WriteExportFile(name, rows, "|", false);
            }).ToList();
        }

        /// <summary>Writes each selected file's lines "client|scrip|quantity" of known clients and scrips as "client|name|scrip|isin|quantity" into prefix + its name;
        /// warning lists the lines left out.</summary>
        List<clsZipFile> ClientScripFiles(List<ExchSpanMarginSC> files, string prefix, out string warning)
        {
            // Skipped lines of all files go here, each prefixed with its file name.
            string skipped = "";
            List<clsZipFile> result = files.Where(f => f.Nselect).Select(f =>
            {
                var rows = new DataTable();
                foreach (string[] r in ReadUpload(f.NEWFILENAME))
                {
                    // The cross join filtered to one client and one scrip returns a row only when
                    // both exist. A missing scrip field binds "" and a missing quantity binds "0";
                    // fields are trimmed.
                    DataTable row = GetDataTable("select clientcode, clientname, scripcode, isin, cast(:q as numeric) quantity from clientmaster, scripmaster where firmnumber = :firm and clientcode = :c and scripcode = :s",
                        Firm, Param(":c", r[0].Trim()), Param(":s", r.Length > 1 ? r[1].Trim() : ""), Param(":q", r.Length > 2 ? r[2].Trim() : "0"));
                    if (row.Rows.Count == 0)
                        skipped += f.NEWFILENAME + ": " + string.Join("|", r) + Environment.NewLine;
                    // The first merged result gives the empty table its columns, and unmatched
                    // lines add nothing.
                    rows.Merge(row);
                }
                // The output name is the prefix, an underscore, then the upload's name.
                return WriteExportFile(SafeFileName(prefix + "_" + f.NEWFILENAME, prefix + ".txt"), rows, "|", false);
            }).ToList();
            // ToList has already run every lambda, so skipped is complete before it is copied out.
            warning = skipped;
            return result;
        }

        public List<clsZipFile> getExpoDemattrans(List<ExchSpanMarginSC> _listExpoDem, out string WarningMsg)
        {
            return ClientScripFiles(_listExpoDem, "ExpoDemat", out WarningMsg);
        }

        public List<clsZipFile> getPledgeSetup(List<ExchSpanMarginSC> _listExpoDem, string OptionName, out string WarningMsg)
        {
            // A blank option name falls back to PledgeSetup as the prefix.
            return ClientScripFiles(_listExpoDem, string.IsNullOrWhiteSpace(OptionName) ? "PledgeSetup" : OptionName, out WarningMsg);
        }

        /// <summary>Sets the product code of the settlement's trades of the date (of the segment lcOperation, blank: all) from the file's lines "client|scrip|product".</summary>
        public string prodCodeUpdate(string lcExch, string lcGroupCode, string lcVallan, string lcOperation, string lcNewFile, Int32 lnFileType, string OptionName, string lcmainfilename, string lcGroupName, DateTime tdTranDate, Int32 NDefaultOrderSource, out Model.clsZipFile loGrid)
        {
            var rows = new DataTable();
            // Each line updates every trade of that client and scrip in the settlement on the
            // date, and :seg '' matches all segments. int.Parse runs per line, so a non-numeric
            // lcVallan throws at the first line.
            foreach (string[] r in ReadUpload(lcNewFile))
                rows.Merge(GetDataTable(@"update trades set productcode = :p where firmnumber = :firm and exchangecode = :exch and booktypecode = :grp and settlementno = :vallan and tradedate = :d
 and (:seg = '' or segment = :seg) and clientcode = :c and scripcode = :s returning tradeid, clientcode, scripcode, productcode", Firm, Param(":exch", lcExch ?? ""), Param(":grp", lcGroupCode ?? ""),
                    Param(":vallan", int.Parse(lcVallan)), Param(":d", tdTranDate.Date), Param(":seg", lcOperation ?? ""), Param(":c", r[0].Trim()), Param(":s", r[1].Trim()), Param(":p", r[2].Trim())));
            // The grid holds the RETURNING rows of all lines, so the count is trades changed, not
            // lines read.
            loGrid = ToZipFile(rows);
            return rows.Rows.Count + " trade(s) updated";
        }

        /// <summary>The positions of settlement PrevSett brought forward into Vallan, lines "vallan|client|scrip|quantity|rate": at the last traded rate (nMethodType 1)
        /// or the average, scrips by their internal code (UseIntCode 1) where they have one.</summary>
        public String BFTrans(String Exch, String GroupCode, int Vallan, Double PrevSett, int nMethodType, int UseIntCode)
        {
            // The divisor of the average is never zero because HAVING drops zero nets. E.g. +100
            // at 10 and -40 at 12 give 520/60, rounded to 8.6667; trim_scale drops trailing zeros.
            // UseIntCode 1 takes the smallest internal code where one exists. PrevSett is
            // truncated to int, and lines are joined with \n.
            return string.Join("\n", GetDataTable(@"select concat_ws('|', :vallan, clientcode, case when :useint = 1 then coalesce((select min(internalcode) from derivativemaster d where d.scripcode = t.scripcode), scripcode) else scripcode end,
 trim_scale(sum(quantity)), trim_scale(round(case when :method = 1 then (select rate from trades p where p.scripcode = t.scripcode order by tradedate desc, tradeid desc limit 1) else sum(quantity * rate) / sum(quantity) end, 4)))
 from trades t where firmnumber = :firm and exchangecode = :exch and booktypecode = :grp and settlementno = :prev group by clientcode, scripcode having sum(quantity) <> 0 order by clientcode, scripcode",
                Firm, Param(":vallan", Vallan), Param(":useint", UseIntCode), Param(":method", nMethodType), Param(":exch", Exch ?? ""), Param(":grp", GroupCode ?? ""), Param(":prev", (int)PrevSett))
                .Rows.Cast<DataRow>().Select(r => r[0]));
        }

        /// <summary>The files logged over the dates: by transaction date (tnTrandatechk 1) or by when they were logged.</summary>
        public clsZipFile FileImpExpstat(Int32 tnTrandatechk, DateTime tdStartdate, DateTime tdEnddate)
        {
            // tnTrandatechk 1 filters on transaction date, any other value on the date part of
            // loggedat; both bounds are inclusive.
            return ToZipFile(GetDataTable(@"select kind, optionname, exchangecode, groupcode, transdate, filename, rowsread, loggedat from fileimpexp where firmnumber = :firm
 and case when :chk = 1 then transdate else cast(loggedat as date) end between :sd and :ed order by loggedat, filename", Firm, Param(":chk", tnTrandatechk), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date)));
        }

        /// <summary>The option's rows with the settlement the date falls in.</summary>
        public List<ExchSpanMarginSC> getSettlement(string OptionName, DateTime tdTransactiondate)
        {
            // The inner join drops options with no settlement spanning the date; SetupRows keeps
            // them, with settlement 0.
            return GetList<ExchSpanMarginSC>(@"select e.exchangecode exchcode, e.groupcode, e.groupname, e.operation, s.settlementno vallan, :d dopdate from exchangeimport e
 join settlementmaster s on s.firmnumber = e.firmnumber and s.exchangecode = e.exchangecode and s.booktypecode = e.groupcode and :d between s.startdate and s.enddate
 where e.firmnumber = :firm and e.optionname = :opt order by 1, 2", Firm, Param(":d", tdTransactiondate.Date), Param(":opt", OptionName ?? ""));
        }

        /// <summary>As the 2-argument form, the rows whose provisional flag is tnProvisional, packed in the first ListItem; null when there are none.</summary>
        public List<ListContainer> getImportExchangeTransdate(string OptionName, DateTime tdTransactiondate, int tnProvisional)
        {
            // Returns null rather than an empty list when nothing matches.
            List<ExchSpanMarginSC> rows = SetupRows(tdTransactiondate, OptionName, tnProvisional);
            return rows.Count == 0 ? null : new List<ListContainer> { new ListContainer { ListItem = Compressor.getCompressByteArray(Serialization.Server.Serialize(rows), "") } };
        }

        List<ExchSpanMarginSC> SetupRows(DateTime day, string option, int provisional)
        {
            // Each configured file name has its DDMMYYYY placeholder replaced by the date in that
            // form. A name already logged as imported (kind I) for that date, by any option, comes
            // back unselected with ErrorFlag F; other files are selected with no flag. A negative
            // provisional skips that filter.
            return GetList<ExchSpanMarginSC>(@"select e.exchangecode exchcode, e.groupcode, e.groupname, coalesce(s.settlementno, 0) vallan, f.filename newfilename,
 f.filename tcexchmarginfile, :d dopdate, l.filename is null nselect, case when l.filename is not null then 'F' end errorflag, e.cdslgroup tccheckforcdslgroup
 from exchangeimport e cross join lateral (select replace(e.filename, 'DDMMYYYY', to_char(:d, 'DDMMYYYY')) filename) f
 left join settlementmaster s on s.firmnumber = e.firmnumber and s.exchangecode = e.exchangecode and s.booktypecode = e.groupcode and :d between s.startdate and s.enddate
 left join (select distinct firmnumber, filename from fileimpexp where kind = 'I' and transdate = :d) l on l.firmnumber = e.firmnumber and l.filename = f.filename
 where e.firmnumber = :firm and e.optionname = :opt and (:prov < 0 or e.provisional = :prov) order by 1, 2", Firm, Param(":d", day.Date), Param(":opt", option ?? ""), Param(":prov", provisional));
        }

        /// <summary>Lines "client|scrip|quantity|rate": a file's positions of its execution date, segment and operation, replacing those of the settlement.</summary>
        clsZipFile CommodityPosition(List<ExchSpanMarginSC> files, string option, ref string error)
        {
            // Same selection and error handling as Import, but the whole file text goes in as one
            // statement.
            foreach (ExchSpanMarginSC f in files.Where(x => x.Nselect))
                try
                {
                    // The CTE delete and the insert run as one statement, so the file replaces the
                    // positions of that settlement, date, segment and operation. Log records the
                    // insert's row count and uses DEXCUTIONDT rather than DOPDATE.
                    Log("I", option, f.EXCHCODE, f.GROUPCODE, f.DEXCUTIONDT, f.NEWFILENAME, ExecuteNonQuery(@"with d as (delete from commodityposition where firmnumber = :firm and exchangecode = :exch
 and booktypecode = :grp and settlementno = :vallan and positiondate = :d and segment = :seg and operation = :op)
 insert into commodityposition select :firm, :exch, :grp, :vallan, :d, :seg, :op, f[1], f[2], cast(f[3] as numeric), cast(f[4] as numeric) from uploadrows(:t)",
                        Firm, Param(":exch", f.EXCHCODE ?? ""), Param(":grp", f.GROUPCODE ?? ""), Param(":vallan", f.VALLAN), Param(":d", f.DEXCUTIONDT.Date),
                        Param(":seg", f.CSEGMENTPERMITTED ?? ""), Param(":op", f.OPERATION ?? ""), Param(":t", FileText(f.NEWFILENAME))));
                    f.ErrorFlag = "F";
                }
                catch (Exception ex)
                {
                    f.ErrorFlag = ex.Message;
                    error += f.NEWFILENAME + ": " + ex.Message + Environment.NewLine;
                }
            return ToZipFile(files);
        }
    }
}
