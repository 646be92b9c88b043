using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>The firm's beneficiary (pool) accounts: demat in and out rows (dematinout; the account its beneficiaryid, else the beneficiaryidmap
    /// of the exchange and the client's branch) and transfers to clients (bentransfer), and the POA transfers' files (poatransfer).</summary>
    public class bllBeneficiaryHolding : bllBase
    {
        public bllBeneficiaryHolding(modUser user) : base(user)
        {
        }

        internal static string[] Codes(string list)
        {
            return (list ?? "").Replace("'", "").Split(new[] { ',', ' ', '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Rows of select over mv (beneficiaryid, exchangecode, transdate, clientcode, scripcode, movement, quantity; positive into the pool)
        /// for the exchanges, beneficiaries, branches, regions and zones listed (an entire flag of 1 or an empty list takes all).</summary>
        internal DataTable Moves(string select, int allExch, string exch, string bens, int allBranch, string branches, int allRegion, string regions, int allZone, string zones, params OracleParameter[] more)
        {
            const string client = " join clientmaster c on c.firmnumber = x.firmnumber and c.clientcode = x.clientcode left join beneficiaryidmap m on m.firmnumber = x.firmnumber and m.exchangecode = x.exchangecode and m.branchcode = c.branchcode where x.firmnumber = :firm";
            var binds = new List<OracleParameter> { Param(":firm", User.FirmNumber), Param(":ax", allExch == 1 || Codes(exch).Length == 0 ? 1 : 0), Param(":exch", Codes(exch)),
                Param(":bens", Codes(bens)), Param(":ab", allBranch == 1 || Codes(branches).Length == 0 ? 1 : 0), Param(":br", Codes(branches)), Param(":ar", allRegion == 1 || Codes(regions).Length == 0 ? 1 : 0),
                Param(":rg", Codes(regions)), Param(":az", allZone == 1 || Codes(zones).Length == 0 ? 1 : 0), Param(":zn", Codes(zones)) };
            return GetDataTable(@"with mv as (select * from (
select coalesce(x.beneficiaryid, m.dpcode) as beneficiaryid, x.exchangecode, x.transdate, x.clientcode, x.scripcode, case x.trantype when 'I' then 'Demat in' else 'Demat out' end as movement,
       case x.trantype when 'I' then x.quantity else -x.quantity end as quantity, c.branchcode, c.regioncode from dematinout x" + client + @"
union all
select m.dpcode, x.exchangecode, x.transferdate, x.clientcode, x.scripcode, 'To client', -x.quantity, c.branchcode, c.regioncode from bentransfer x" + client + @") mv
 where (:ax = 1 or exchangecode = any(:exch)) and (cardinality(:bens) = 0 or beneficiaryid = any(:bens)) and (:ab = 1 or branchcode = any(:br)) and (:ar = 1 or regioncode = any(:rg))
   and (:az = 1 or regioncode in (select regioncode from regionmaster where firmnumber = :firm and zonecode = any(:zn))))
" + select, binds.Concat(more).ToArray());
        }

        /// <summary>The rows of inner (beneficiaryid, scripcode, ..., quantity) with the scrip's last cash (CM) traded rate up to :mkt and the value at it.</summary>
        static string Valued(string inner)
        {
            return "select h.*, s.scripname, r.rate, round(h.quantity * coalesce(r.rate, 0), 2) as value from (" + inner + ") h left join scripmaster s on s.scripcode = h.scripcode " +
                "left join lateral (select rate from trades t where t.scripcode = h.scripcode and t.segment = 'CM' and t.tradedate <= :mkt order by t.tradedate desc, t.tradeid desc limit 1) r on true order by 1, 2";
        }

        DataTable Holding(int allExch, string exch, DateTime asOf, string bens, int allBranch, string branches, int allRegion, string regions, int allZone, string zones, DateTime market)
        {
            return Moves(Valued("select beneficiaryid, scripcode, sum(quantity) as quantity from mv where transdate <= :asof group by 1, 2 having sum(quantity) <> 0"),
                allExch, exch, bens, allBranch, branches, allRegion, regions, allZone, zones, Param(":asof", asOf.Date), Param(":mkt", market.Date));
        }

        DataTable Ageing(int allExch, string exch, DateTime asOf, string bens, int allBranch, string branches, int allRegion, string regions, int allZone, string zones, DateTime market)
        {
            Func<int, int, string> range = (from, to) => ", sum(case when cast(:asof as date) - transdate between " + from + " and " + to + " then aq else 0 end) as days" + from + "to" + to;
            return Moves(Valued("select beneficiaryid, scripcode" + range(0, 30) + range(31, 90) + range(91, 180) + range(181, 365) + range(366, 99999) +
                ", sum(quantity) as quantity from (select *, greatest(least(quantity, sum(greatest(quantity, 0)) over (w order by transdate rows unbounded preceding) + sum(least(quantity, 0)) over w), 0) as aq" +
                " from mv where transdate <= :asof window w as (partition by beneficiaryid, scripcode)) a group by 1, 2 having sum(quantity) <> 0"),
                allExch, exch, bens, allBranch, branches, allRegion, regions, allZone, zones, Param(":asof", asOf.Date), Param(":mkt", market.Date));
        }

        public clsZipFile GetExchange()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by exchangecode"));
        }

        /// <summary>The master the selection names: BRANCH, REGION, ZONE, EXCHANGE, else the firm's beneficiary accounts.</summary>
        public clsZipFile GetMasterDetails(string tcSelection)
        {
            switch ((tcSelection ?? "").Trim().ToUpper())
            {
                case "BRANCH": return ToZipFile(GetDataTable("select branchcode as code, branchname as name from branchmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
                case "REGION": return ToZipFile(GetDataTable("select regioncode as code, regionname as name from regionmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
                case "ZONE": return ToZipFile(GetDataTable("select zonecode as code, zonename as name from zonemaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
                case "EXCHANGE": return GetExchange();
                default: return getBenid(tcSelection);
            }
        }

        public clsZipFile GetMasterDetails(string tcSelection, string vOptionName)
        {
            return GetMasterDetails(tcSelection);
        }

        /// <summary>The client or company pick-list, sorted by the column tcOrdercriteria names (if any).</summary>
        public clsZipFile GetStockAgeingRangeUDS(int tnAngleselection, string tcMainstring, string tcSubstring, string tcOrdercriteria, bool IsClientOrCompany, string tcOptionName)
        {
            DataTable rows = IsClientOrCompany ? ClientPickList(tnAngleselection, tcMainstring, tcSubstring) : CompanyPickList(tnAngleselection, tcMainstring, tcSubstring);
            if (rows.Columns.Contains(tcOrdercriteria ?? ""))
                rows.DefaultView.Sort = tcOrdercriteria;
            return ToZipFile(rows.DefaultView.ToTable());
        }

        public clsZipFile getBenHolding(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate, string tcopt)
        {
            return ToZipFile(Holding(tnEntireexchange, tcExchange, tdTransactiondate, tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate));
        }

        public clsZipFile getBenholdingDosfile(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType, string tcBendpcode, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            string outputType;
            return PrintFile(Holding(tnEntireexchange, tcExchange, tdTransactiondate, string.IsNullOrWhiteSpace(tcBeneficiaryfilter) ? tcBendpcode : tcBeneficiaryfilter,
                tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate), tcFileName, p_OutputType == "XML" ? 2 : 1, "BenHolding", null, out outputType, null, tnCopies);
        }

        /// <summary>The firm's beneficiary accounts.</summary>
        public clsZipFile getBenid(string tcOption)
        {
            return ToZipFile(GetDataTable("select dpcode as beneficiaryid, dpid, beneficiaryname from beneficiarymaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getStockAgeing(int tnEntireexchange, string tcExchange, DateTime tdHoldingdate, string tcBeneficiaryfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            return ToZipFile(Ageing(tnEntireexchange, tcExchange, tdHoldingdate, tcBeneficiaryfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate));
        }

        public clsZipFile getStockAgeingDosfile(int tnEntireexchange, string tcExchange, DateTime tdTransactiondate, string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType, string tcBendpcodefilter, bool RunDate, bool RunTime, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, DateTime tdMarketdate)
        {
            string outputType;
            return PrintFile(Ageing(tnEntireexchange, tcExchange, tdTransactiondate, string.IsNullOrWhiteSpace(tcBeneficiaryfilter) ? tcBendpcodefilter : tcBeneficiaryfilter,
                tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter, tdMarketdate), tcFileName, p_OutputType == "XML" ? 2 : 1, "StockAgeing", null, out outputType, null, tnCopies);
        }

        /// <summary>The POA transfers of the kind (N to the NBFC; any when empty) dated between the dates, of the exchange, depository (NSDL, CDSL) and clients
        /// listed (any when empty), each with the client's default demat account and the scrip's ISIN; grouped by the select's first columns when it has a sum.</summary>
        DataTable PoaTransfers(string select, string kind, DateTime from, DateTime to, string exchange, string depository, string[] clients, string reasonCode = "")
        {
            return GetDataTable(select + @" from (select p.clientcode, a.dpid, a.beneficiaryid, p.targetdpid, p.targetbenid, s.isin, p.scripcode, p.quantity,
       coalesce(p.executiondate, p.poadate) as executiondate, case when a.dpid ilike 'IN%' then 'NSDL' else 'CDSL' end as depository, p.reason
  from poatransfer p left join clientdpaccount a on a.firmnumber = p.firmnumber and a.clientcode = p.clientcode and a.isdefault left join scripmaster s on s.scripcode = p.scripcode
 where p.firmnumber = :firm and (:kind = '' or p.kind = :kind) and coalesce(p.executiondate, p.poadate) between :d1 and :d2 and (:exch = '' or p.exchangecode = :exch)
   and (cardinality(:clients) = 0 or p.clientcode = any(:clients))) x where :dep = '' or depository = :dep" + (select.Contains("sum(") ? " group by 1, 2, 3, 4" : "") + " order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":kind", kind), Param(":d1", from.Date), Param(":d2", to.Date), Param(":exch", exchange ?? ""),
                Param(":dep", (depository ?? "").Trim().ToUpper()), Param(":clients", clients), Param(":code", reasonCode ?? ""));
        }

        static string[] ListedClients(string fileName)
        {
            return string.IsNullOrWhiteSpace(fileName) || !File.Exists(getDownloadPath(SafeFileName(fileName, ""))) ? new string[0] : ReadUpload(fileName).Select(f => f[0].Trim()).ToArray();
        }

        /// <summary>The instruction file of the POA to NBFC transfers executing on the date, for the clients listed in tcBentopoolXmlfile (all when none),
        /// of the depository asked; written under tcFilepath's name.</summary>
        public clsZipFile getPOAtoNBFCExport(string tcCertificatesubject, string tcDpcode, int tnDirectexport, string tcFilepath, string tcBentopoolXmlfile, DateTime tdExecutiondate, int tnEdpmversion, int tnSpeedeexport, int tnPrefixformat, string tcTransferreasoncode, string tcTransferreason, int tnPhysicaltransfer, string tcDepository, string tcTransfercriteria, string tcInstructiontype, int tnFreezerecords)
        {
            return WriteReportFile(PoaTransfers("select clientcode, dpid, beneficiaryid, targetdpid, targetbenid, isin, quantity, executiondate, depository, " +
                "coalesce(nullif(:code, ''), reason) as reason", "N", tdExecutiondate, tdExecutiondate, "", tcDepository, ListedClients(tcBentopoolXmlfile), tcTransferreasoncode), tcFilepath, "POAtoNBFC.csv", null);
        }

        /// <summary>The clients' demat accounts with POA transfers between the dates (of the exchange), of the depositories included, with the quantity moved.</summary>
        public clsZipFile getbenaccount(DateTime tdStartdate, DateTime tdenddate, int tnPledgetminus1, string tcExchangeOperation, int tnIncludeOwnPoaccount, string lcFileName, int tnNewFormat, string tcExchangecode, DateTime tcEndDate, int tnIgnoreRemissier, int tnSingleproaccount, int tnIncludeCdsl, int tnIncludensdl)
        {
            return ToZipFile(PoaTransfers("select clientcode, dpid, beneficiaryid, depository, sum(quantity) as quantity", "", tdStartdate, tdenddate, tcExchangecode,
                tnIncludeCdsl == tnIncludensdl ? (tnIncludeCdsl == 1 ? "" : "-") : tnIncludensdl == 1 ? "NSDL" : "CDSL", new string[0]));
        }

        /// <summary>The POA transfers on the date of the clients listed in tcxmlfilename (all when none), written to lcFileName (else tcFilepath); tcexporfile its name.</summary>
        public clsZipFile getbenfilexport(string tcFilepath, string tcxmlfilename, DateTime dtstartdate, out string tcexporfile, string tcOperation, string tcExchangecode, int tnOldformat, string lcFileName)
        {
            clsZipFile file = WriteReportFile(PoaTransfers("select *", "", dtstartdate, dtstartdate, tcExchangecode, "", ListedClients(tcxmlfilename)),
                string.IsNullOrWhiteSpace(lcFileName) ? tcFilepath : lcFileName, "BenExport.csv", null);
            tcexporfile = file == null ? "" : file.ZipName;
            return file;
        }

        /// <summary>POSTs the body to the URL (with the token as a bearer Authorization header when there is one) and returns the answer's text.</summary>
        public string getNSEHoldStatApi(byte[] body, string url, string token, string name, string value1, string value2)
        {
            using (var web = new System.Net.WebClient())
            {
                web.Headers["Content-Type"] = "application/json";
                if (!string.IsNullOrWhiteSpace(token))
                    web.Headers["Authorization"] = "Bearer " + token;
                return System.Text.Encoding.UTF8.GetString(web.UploadData(url, "POST", body));
            }
        }

        /// <summary>The tables of an XML text, or of a JSON object whose members are arrays of rows.</summary>
        public DataSet NewtonsoftConvertDataSet(string json)
        {
            if (!json.TrimStart().StartsWith("<"))
                return Newtonsoft.Json.JsonConvert.DeserializeObject<DataSet>(json);
            var data = new DataSet();
            data.ReadXml(new StringReader(json));
            return data;
        }

        /// <summary>The rows of a JSON array of objects; a single object gives one row.</summary>
        public DataTable JsonStringToDataTable(string json)
        {
            string text = (json ?? "").Trim();
            return Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(text.StartsWith("{") ? "[" + text + "]" : text);
        }

        /// <summary>The text inside gzip bytes, read in the encoding named (UTF-8 when none).</summary>
        public string GunUnZip(byte[] gzip, string encoding)
        {
            using (var reader = new StreamReader(new System.IO.Compression.GZipStream(new MemoryStream(gzip), System.IO.Compression.CompressionMode.Decompress),
                string.IsNullOrEmpty(encoding) ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(encoding)))
                return reader.ReadToEnd();
        }
    }
}
