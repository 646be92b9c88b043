using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class BLLIequateScheduler : bllBase
    {
        public BLLIequateScheduler(modUser user) : base(user)
        {
        }

        /// <summary>The holdings at the POA date with their value after haircut, in tcStockfile; those with a DP account in tcPoafile when asked.</summary>
        public clsZipFile getIequateScheduler(string tcDatacriteria, string tcFirmfilter, DateTime tdPoadate, string tcStockfile, string tcPoafile, string tcFilepath, string tcFirmnumber,
            string tcFinancialyear, string tcExportdatafor, int tnPoaSeperateFile, int tnTodelben, int tnPoaseperatefile, int tnIgnoresales, int tnVarmargin, double tnCreditforsalehaircut,
            string tcVersioncontrol, int tnBranchsort, int tnEntirestock, int tnExternalpoa, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, int tnNriclearstocks, int tnZero,
            int tnIgnoreprovider, int tnPersonalhaircut, int tnIncludemarginstock, int tnIscollateral, int tnCostaverageprice, int tnIgnoreSebimtfmarginstock, int tnStockbifurcation,
            int tnGlobalaverageprice, int tnPortfolioprice, int tnPoabankseperatefile, double tnPoabankhaircut, int tnClearstocksfornonpoa, int tnAboveage, int tnVaratcfhaircut,
            int tnPledgeinvocation, string tcExchangeoperation, DateTime tdTransactiondate, int tnIgnoreofferforbuy, DateTime tdTranminusdate, int tnPledgenosell, int tnIncludenonpoa,
            int tnIgnorecusastocks, double tnSarsforsalehaircut, DateTime tdEndTransactiondate, int tnIncludenonpoafreestocks, int tnIgnoreSebimtf, int tnOnlybencusaccount, int tnFastmethod)
        {
            string firms = string.IsNullOrWhiteSpace(tcFirmfilter) ? (tcFirmnumber ?? User.FirmNumber) : tcFirmfilter;
            DataTable rows = GetDataTable(HoldingsSql + @"select p.firmnumber, c.branchcode, p.clientcode, c.clientname, p.scripcode, p.netqty quantity, coalesce(px.lastrate, 0) rate,
 round(p.netqty * coalesce(px.lastrate, 0), 2) stockvalue, round(p.netqty * coalesce(px.lastrate, 0) * case when :sep = 1 and d.dpid is not null
 then 1 - cast(:poahc as numeric) / 100 when :personal = 1 then coalesce(v.valuation, 100) / 100 else 1 end, 2) valueafterhaircut, d.dpid, d.beneficiaryid
 from pos p join clientmaster c using (firmnumber, clientcode) left join px using (scripcode) left join scripvaluation v using (firmnumber, clientcode, scripcode)
 left join clientdpaccount d on d.firmnumber = p.firmnumber and d.clientcode = p.clientcode and d.isdefault where :nosales = 0 or p.netqty > 0
 order by case when :brsort = 1 then c.branchcode end, 1, 3, 5", Param(":asof", tdPoadate.Date.AddDays(tnDeducttodayqty == 1 ? -1 : 0)), Param(":exchanges", ""), Param(":clients", ""),
                Param(":firms", BLLDuplicateEntryReports.List(string.IsNullOrWhiteSpace(tcFirmfilter) ? tcFirmnumber ?? User.FirmNumber : tcFirmfilter)), Param(":personal", tnPersonalhaircut),
                Param(":sep", tnPoaSeperateFile | tnPoaseperatefile), Param(":poahc", tnPoabankhaircut), Param(":nosales", tnIgnoresales), Param(":brsort", tnBranchsort));
            if ((tnPoaSeperateFile | tnPoaseperatefile) == 1)
            {
                DataTable poa = rows.Clone();
                foreach (DataRow row in rows.Select("dpid is not null"))
                {
                    poa.ImportRow(row);
                    rows.Rows.Remove(row);
                }
                WriteReportFile(poa, tcPoafile, "Poa.csv", "");
            }
            return WriteReportFile(rows, tcStockfile, "Stock.csv", "");
        }
    

        public BLLIequateScheduler() : base(null)
        {
        }

        /// <summary>Each scheduled job (jobscheduler) with today's runs from the log.</summary>
        public clsZipFile getScheduledJobLog()
        {
            return ToZipFile(GetDataTable(@"select j.jobname, j.frequency, l.exchange, l.filename, l.status, l.startdate from jobscheduler j
 left join iequate_schedulertrans l on l.jobname = j.jobname and l.startdate >= current_date order by 1, 6"));
        }

        /// <summary>Adds (isDelete: removes) the file of job kind naspuniqueid; that kind's files.</summary>
        public clsZipFile InsertJobDetails(string fileName, bool isDelete, int naspuniqueid)
        {
            ExecuteNonQuery(isDelete ? "delete from equatejob where jobfor = :job and filename = :f"
                : "insert into equatejob (jobfor, filename) values (:job, :f) on conflict do nothing", Param(":job", naspuniqueid), Param(":f", fileName ?? ""));
            return getjobs(naspuniqueid);
        }

        /// <summary>Today's runs of the job kind, the latest first.</summary>
        public clsZipFile GetFinishJobDetails(int jobFor)
        {
            return ToZipFile(GetDataTable("select jobname, exchange, filename, status, startdate from iequate_schedulertrans where jobfor = :job and startdate >= current_date order by startdate desc",
                Param(":job", jobFor)));
        }

        /// <summary>Today's trades of the firm per exchange: how many came online and offline.</summary>
        public clsZipFile getOnlineOfflineData()
        {
            return ToZipFile(GetDataTable(@"select exchangecode, count(*) filter (where online) online, count(*) filter (where not online) offline from trades
 where firmnumber = :firm and tradedate = current_date group by 1 order by 1", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getjobs(int jobFor)
        {
            return ToZipFile(GetDataTable("select jobfor, filename from equatejob where jobfor = :job order by 2", Param(":job", jobFor)));
        }

        /// <summary>Stores the names of the SPAN files taken for the exchange (SpanSplit: its mail addresses).</summary>
        public string InsertEquateSpanfiledetails(string[] fileName, string ExchangeCode, string Param3 = null, string Param4 = null, string Param5 = null)
        {
            foreach (string file in fileName)
                ExecuteNonQuery("insert into equatespanfile (exchangecode, filename) values (:ex, :f)", Param(":ex", ExchangeCode ?? ""), Param(":f", Path.GetFileName(file)));
            return "Success";
        }

        /// <summary>getIequateScheduler under the login the call names; its stock file also in toGridVal. p_Error: "Server.aspx: &lt;stock file&gt;" when one is written
        /// (ExecuteIequate's mark of a completed run), empty without rows, else the failure's text.</summary>
        public clsZipFile IequateScheduler(string tcDataString, string tcUserid, string tcUserpass, string branchID, string tcDataCriteria, string tcFirmFilter, DateTime tdPOAdate, string tcStockfile, string tcPOAFile, string tcFilePath, string tcFirmnumber, string tcFinancialYear, string tcExportdatafor, int tnPoaSeperateFile, int tnTodelben, int tnPoaseperatefile, int tnIgnoresales, int tnVarmargin, double tnCreditforsalehaircut, string tcVersioncontrol, int tnBranchsort, int tnEntirestock, string tcStockOutputFilename, string tcPoaOutputFilename, int tnExternalpoa, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, string tcAppType, int tnModified, DateTime tdStartdate, DateTime tdEnddate, FTPositionExportParam vParam, int tnNriclearstocks, ref string p_Error, ref clsZipFile toGridVal, ref IequateFinishJobLog finishJobParam, int tnIgnorePoabenefitflag, int tnIgnoreprovider, int tnPersonalhaircut, int tnIncludemarginstock, int tnCostaverageprice, int tnIgnoreSebimtfmarginstock, int tnStockbifurcation, int tnGlobalaverageprice, int tnPoabankseperatefile, double tnPoabankhaircut, int tnClearstocksfornonpoa, int tnAboveage, int tnVaratcfhaircut, int tnPledgeinvocation, string tcExchangeoperation, DateTime tdTransactiondate, int tnIgnoreofferforbuy, DateTime tdTransactionMindate, int tnPledgenosell, int tnIncludenonpoa, int tnIgnorecusastocks, double tnSarsforsalehaircut, DateTime tdEndTransactiondate, int tnIncludenonpoafreestocks, int tnIgnoreSebimtf, int tnOnlybencusaccount, int tnFastmethod)
        {
            try
            {
                UseLogin(tcUserid, tcUserpass, tcDataString);
                toGridVal = getIequateScheduler(tcDataCriteria, tcFirmFilter, tdPOAdate, string.IsNullOrWhiteSpace(tcStockOutputFilename) ? tcStockfile : tcStockOutputFilename,
                    string.IsNullOrWhiteSpace(tcPoaOutputFilename) ? tcPOAFile : tcPoaOutputFilename, tcFilePath, tcFirmnumber, tcFinancialYear, tcExportdatafor, tnPoaSeperateFile, tnTodelben,
                    tnPoaseperatefile, tnIgnoresales, tnVarmargin, tnCreditforsalehaircut, tcVersioncontrol, tnBranchsort, tnEntirestock, tnExternalpoa, tnDeducttodayqty, tnStocklogic,
                    tnCfshaircut, tnNriclearstocks, 0, tnIgnoreprovider, tnPersonalhaircut, tnIncludemarginstock, 0, tnCostaverageprice, tnIgnoreSebimtfmarginstock, tnStockbifurcation,
                    tnGlobalaverageprice, 0, tnPoabankseperatefile, tnPoabankhaircut, tnClearstocksfornonpoa, tnAboveage, tnVaratcfhaircut, tnPledgeinvocation, tcExchangeoperation,
                    tdTransactiondate, tnIgnoreofferforbuy, tdTransactionMindate, tnPledgenosell, tnIncludenonpoa, tnIgnorecusastocks, tnSarsforsalehaircut, tdEndTransactiondate,
                    tnIncludenonpoafreestocks, tnIgnoreSebimtf, tnOnlybencusaccount, tnFastmethod);
                p_Error = toGridVal == null ? "" : "Server.aspx: " + toGridVal.ZipName;
                return toGridVal;
            }
            catch (Exception e)
            {
                p_Error = e.Message;
                return null;
            }
        }

        /// <summary>Under the login of the decoded token "user|password|datastring|branch|firm|year"; an empty text is the site's own login.</summary>
        public BLLIequateScheduler(string login) : base(null)
        {
            string[] f = (login ?? "").Split('|');
            if (f.Length >= 6)
                User = new modUser { UserName = f[0], Password = f[1], DataString = f[2], BranchID = f[3], FirmNumber = f[4], FinancialYear = f[5] };
        }

        static readonly string[] DateForms = { "yyyy-MM-dd", "dd-MMM-yyyy", "dd/MM/yyyy", "dd/MMM/yyyy", "dd-MM-yyyy", "dd-MMM-yy" };

        static DateTime JobDate(string date)
        {
            return DateTime.ParseExact(date.Trim(), DateForms, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        /// <summary>Whether the date (in any of the forms the job pages send) is a holiday of any exchange.</summary>
        public bool checkForHoliday(string date)
        {
            return Convert.ToInt32(ExecuteScalar("select count(*) from holidaymaster where holidaydate = :d", Param(":d", JobDate(date)))) > 0;
        }

        /// <summary>Records a run of a scheduled job; the text the pages write back.</summary>
        public string InsertFinishedJobDetails(IequateFinishJobLog log)
        {
            ExecuteNonQuery("insert into iequate_schedulertrans (jobname, jobfor, exchange, filename, status, startdate, starttime, remarks) values (:job, :for, :ex, :file, :st, :sd, :stt, :rem)",
                Param(":job", log.JobName ?? ""), Param(":for", log.jobFor), Param(":ex", log.Exchange), Param(":file", log.FileName), Param(":st", log.Status),
                Param(":sd", log.StartDate == DateTime.MinValue ? DateTime.Now : log.StartDate), Param(":stt", log.StartTime), Param(":rem", log.JobRemarks));
            return "Job " + log.JobName + " recorded " + log.Status;
        }

        /// <summary>The job's recorded runs of the day (date in any form the pages send).</summary>
        public List<IequateFinishJobLog> GetFinishJobDetails(int jobFor, string jobName, string date)
        {
            return GetList<IequateFinishJobLog>(@"select jobname, jobfor, exchange, filename, status, startdate, starttime, remarks jobremarks from iequate_schedulertrans
 where jobfor = :for and jobname = :job and startdate::date = :d order by startdate",
                Param(":for", jobFor), Param(":job", jobName ?? ""), Param(":d", JobDate(date)));
        }

        /// <summary>The job's file-site location and login (jobscheduler), or null when the job has no row.</summary>
        public ModelIequateScheduler GetFTPDetails(string jobName)
        {
            DataTable rows = GetDataTable("select ftplocation, ftpusername, ftppassword from jobscheduler where jobname = :job", Param(":job", jobName ?? ""));
            return rows.Rows.Count == 0 ? null : new ModelIequateScheduler { JobName = jobName, FTPLocation = String(rows.Rows[0]["ftplocation"], true),
                FTPUserName = String(rows.Rows[0]["ftpusername"], true), FTPPassword = String(rows.Rows[0]["ftppassword"], false) };
        }

        /// <summary>The n-th trading day before the date in the format; with none, as yyyyMMdd.</summary>
        public string LastTradedDate(DateTime date, int days, string format)
        {
            return new bllLDClassLibrary(User).TradedDate(date.Date, days).ToString(format ?? "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>The trading day before today.</summary>
        public DateTime calculatePreviousDate()
        {
            return new bllLDClassLibrary(User).TradedDate(DateTime.Today, 1);
        }

        /// <summary>Stores a live run (its parameter names, the two settings and mail server) for the login's firm; "TRUE" once stored.</summary>
        public string InsertLiveData(string parameters, string param2, string param3, string mailServer)
        {
            return ExecuteNonQuery("insert into liverun (firmnumber, parameters, param2, param3, mailserver) values (:firm, :p, :p2, :p3, :mail)", Param(":firm", User?.FirmNumber),
                Param(":p", parameters ?? ""), Param(":p2", param2), Param(":p3", param3), Param(":mail", mailServer)) == 1 ? "TRUE" : "FALSE";
        }

        /// <summary>The BSE VaR margin dBase table: per record not deleted, the scrip (first field), VaR % (second) and applicable margin % (last).</summary>
        public string InsertVarMarginBSE(string file, string exchange, DateTime date)
        {
            byte[] b = File.ReadAllBytes(file);
            int count = BitConverter.ToInt32(b, 4), head = BitConverter.ToInt16(b, 8), size = BitConverter.ToInt16(b, 10);
            var widths = new List<int>();
            for (int p = 32; b[p] != 0x0D; p += 32)
                widths.Add(b[p + 16]);
            var lines = new List<string>();
            for (int r = 0, at = head; r < count; r++, at += size)
            {
                int pos = at + 1;
                string[] f = widths.Select(w => { pos += w; return System.Text.Encoding.ASCII.GetString(b, pos - w, w).Trim(); }).ToArray();
                if (b[at] != '*')
                    lines.Add(f[0] + "|" + f[1] + "|" + f[f.Length - 1]);
            }
            return VarMargins(lines, exchange, date, false);
        }

        /// <summary>NSE's CM VaR file: records "10,symbol,series,ISIN,security VaR,index VaR,VaR margin,ELM,adhoc,applicable margin".</summary>
        public string InsertVarMarginNSE(string file, string exchange, DateTime date)
        {
            return VarMargins(File.ReadLines(file).Select(l => l.Split(',')).Where(f => f.Length > 9 && f[0].Trim() == "10").Select(f => f[1] + "|" + f[6] + "|" + f[9]), exchange, date, false);
        }

        /// <summary>A margin file of lines "scrip,VaR %" (others, as a header, left out); file 0 replaces the exchange's margins of the date, file 1 adds to them.</summary>
        public string InsertMVMMarginNSE(string file, string exchange, DateTime date, int fileIndex)
        {
            decimal rate;
            return VarMargins(File.ReadLines(file).Select(l => l.Split(',')).Where(f => f.Length > 1 && decimal.TryParse(f[1], NumberStyles.Number, CultureInfo.InvariantCulture, out rate))
                .Select(f => f[0] + "|" + f[1] + "|" + f[1]), exchange, date, fileIndex == 0);
        }

        /// <summary>Loads NSCCL's position file (files[0], the unpacked CSV) as the exchange's positions of its dates: client, symbol, expiry,
        /// net quantity (post exercise long less short) and settlement price; the dates' earlier rows replaced.</summary>
        public string inserNSEpo93(string[] files, string exchange)
        {
            int n = ExecuteNonQuery(@"with t as (select f from uploadrows(:t) where array_length(f, 1) > 32 and f[29] ~ '^[0-9]'),
 d as (delete from nseposition where firmnumber = :firm and exchangecode = :ex and positiondate in (select cast(f[1] as date) from t))
 insert into nseposition select :firm, :ex, cast(f[1] as date), f[8], f[10], cast(nullif(f[11], '') as date), cast(f[29] as numeric) - cast(f[31] as numeric), cast(f[33] as numeric) from t",
                Param(":t", File.ReadAllText(files[0]).Replace(',', '|')), Param(":firm", User?.FirmNumber), Param(":ex", exchange ?? ""));
            return n > 0 ? "CompletedSuccessfuly" : "No Records Found";
        }

        public string InsertSpreadInst(string file, string exchange)
        {
            return LoadFileRows("SPREAD", exchange, DateTime.Today, file) + " spread instrument rows loaded";
        }

        /// <summary>Loads the scrip master file and, where given, the source, dividend and date files beside it, each under its kind.</summary>
        public string InsertScripMasterNSE(string file, string exchange, DateTime date, string sourceFile, string dividendFile, string dateFile)
        {
            return LoadFileRows("SCRIP", exchange, date, file) + LoadFileRows("SOURCE", exchange, date, sourceFile) + LoadFileRows("DIVIDEND", exchange, date, dividendFile)
                + LoadFileRows("DATE", exchange, date, dateFile) + " scrip master rows loaded";
        }

        /// <summary>Stores the file's lines under the kind, exchange and date; the count stored.</summary>
        int LoadFileRows(string kind, string exchange, DateTime date, string file)
        {
            return string.IsNullOrWhiteSpace(file) ? 0 : ExecuteNonQuery(@"insert into exchangefilerow select :kind, :ex, :d, :fn, n, rtrim(l, chr(13))
 from unnest(string_to_array(:t, chr(10))) with ordinality u(l, n) where trim(l) <> ''", Param(":kind", kind), Param(":ex", exchange ?? ""), Param(":d", date.Date),
                Param(":fn", Path.GetFileName(file)), Param(":t", File.ReadAllText(file)));
        }

        /// <summary>Stores lines "scrip|VaR %|haircut %" as the exchange's VaR margins of the date (replacing the date's first when asked); the count loaded.</summary>
        string VarMargins(IEnumerable<string> lines, string exchange, DateTime date, bool replace)
        {
            Func<OracleParameter[]> binds = () => new[] { Param(":firm", User?.FirmNumber), Param(":ex", (exchange ?? "").Replace("_COMMODITY", "")), Param(":d", date.Date) };
            if (replace)
                ExecuteNonQuery("delete from scripvarmargin where firmnumber = :firm and exchangecode = :ex and transdate = :d", binds());
            int n = ExecuteNonQuery(@"insert into scripvarmargin (firmnumber, exchangecode, transdate, scripcode, varrate, haircut)
 select :firm, :ex, :d, trim(f[1]), cast(f[2] as numeric), cast(f[3] as numeric) from uploadrows(:t)
 on conflict (firmnumber, exchangecode, transdate, scripcode) do update set varrate = excluded.varrate, haircut = excluded.haircut",
                binds().Concat(new[] { Param(":t", string.Join("\n", lines)) }).ToArray());
            return n + " margins loaded";
        }
    }
}
