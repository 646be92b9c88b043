/*
 * Reads pipe-separated trade files and books them as trades. getSettlementMaster lists the
 * settlements and flags those whose expected file exists in the download folder; the four-argument
 * getAuotTrdUpload checks each flagged file line by line and books it through Tradeupload and
 * Book. Book inserts one trade per client and copies the branch from clientmaster, so an unknown
 * client inserts nothing. UpdateClientNameWithNetRate moves booked trades to another client at the
 * net rate fn_getclientnetrate computes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Trade files: "client|scrip|B/S|quantity|rate[|counter client]".</summary>
    public class bllAutoTransUpload : bllBase
    {
        public bllAutoTransUpload(modUser user) : base(user)
        {
        }

        /// <summary>
        /// File numbers are parsed in invariant culture, so "12.50" reads the same on any server
        /// locale; text that is not a number throws.
        /// </summary>
        internal static decimal N(string text) => decimal.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>
        /// Signed quantity: a side of exactly "S" after trimming makes it negative, anything else
        /// positive, so S with 100 gives -100 and B with 100 gives 100.
        /// </summary>
        static decimal Qty(string[] f) => (f[2].Trim() == "S" ? -1 : 1) * N(f[3]);

        /// <summary>Flagged when Trades_exchange_booktype_settlement_yyyyMMdd.txt is in; angle 1: any date.</summary>
        public clsZipFile getSettlementMaster(Int32 tnDatasessionid, Int32 tnAngleselection, String tcExchangecode, String tcBooktypecode, Int32 tnSettlement, DateTime tdTransactiondate, out List<ModSettleExchMast> _clientList, out Boolean SaveButton, string strRoleName, out List<SampleFiles> loSampleFiles)
        {
            // Angle 1 passes DateTime.MinValue as both dates instead of the transaction date.
            DateTime date = tnAngleselection == 1 ? DateTime.MinValue : tdTransactiondate;
            // Columns 1 to 3 of each settlement row are exchange, book type and settlement number.
            // The file name always uses the transaction date as yyyyMMdd, even with angle 1.
            List<ModSettleExchMast> rows = SettlementRows(User.FirmNumber, tcExchangecode, tcBooktypecode, tnSettlement, date, date).Select().Select(r => new ModSettleExchMast
            {
                EXCHANGECODE = (string)r[1], BOOKTYPECODE = (string)r[2], CBOOKTYPECODE = (string)r[2], SETTLEMENTNO = (int)r[3], CFILENAME = "Trades_" + r[1] + "_" + r[2] + "_" + r[3] + "_" + tdTransactiondate.ToString("yyyyMMdd") + ".txt"
            }).ToList();
            // Nselect is whether the file exists in the download folder, and IMPORT_FLAG mirrors
            // it as 1 or 0.
            rows.ForEach(r => r.IMPORT_FLAG = (r.Nselect = File.Exists(getDownloadPath(r.CFILENAME))) ? 1 : 0);
            _clientList = rows.FindAll(r => r.Nselect);
            // The save button is offered only when the role's buttons include Add.
            SaveButton = RoleButtons(strRoleName).Contains("Add");
            loSampleFiles = new bllClMktRateImp(User).SampleFilesOf(strRoleName);
            return ToZipFile(rows);
        }

        /// <summary>Rate plus the client's brokerage %, less on a sale.</summary>
        public string fn_getclientnetrate(string icexchcode, string icexchangeoperation, string icbooktypecode, double inproductcode, string icclientcode, string icinternalclientcode, string icscripcode, DateTime idtransactiondate, string icbuyselltype, double inmarketrate, double instrikeprice, string icinstrumenttype, double inquantity)
        {
            // Net rate is rate + sign × (rate + strike) × brokerage / 100, with strike counted
            // only for instrument types starting OPT. A buy at 100 with brokerage 0.5 gives 100.5,
            // a sale 99.5. A client without a matching rate keeps the plain rate; an unknown
            // client gives null, returned as an empty string.
            return Convert.ToString(ExecuteScalar("select round(:rate + :sign * (:rate + :strike) * coalesce(r.brokerage, 0) / 100, 4) from clientmaster c left join brokeragerate r on r.firmnumber = c.firmnumber " +
                "and r.kind = 'N' and r.slot = 1 and r.exchangecode = :exch and r.code = c.brokeragecode where c.firmnumber = :firm and c.clientcode = :client",
                Param(":rate", (decimal)inmarketrate), Param(":sign", icbuyselltype?.Trim() == "S" ? -1 : 1), Param(":strike", icinstrumenttype?.StartsWith("OPT") == true ? (decimal)instrikeprice : 0m),
                Param(":exch", icexchcode ?? ""), Param(":firm", User.FirmNumber), Param(":client", icclientcode ?? "")), CultureInfo.InvariantCulture);
        }

        public clsZipFile getAuotTrdUpload(string FileName, string TrnDate, ref List<ModAutoUploadResponse> loResponse)
        {
            // Each line's status is the MissingClient message, else "Scrip ... not found" when the
            // scrip has no name, else OK. Nothing is booked here.
            List<ModAutoUploadResponse> lines = ReadUpload(FileName).Select(f => new ModAutoUploadResponse
            {
                ClientCode = f[0], ScripCode = f[1], Quantity = N(f[3]), Rate = N(f[4]), TradeDate = DateTime.Parse(TrnDate, CultureInfo.InvariantCulture),
                Status = MissingClient(f[0]) ?? (fn_getScripName(f[1]) == "" ? "Scrip " + f[1] + " not found" : "OK")
            }).ToList();
            // Appends, so a caller's list collects results over several calls.
            loResponse.AddRange(lines);
            return ToZipFile(lines);
        }

        public Boolean Tradeupload(string tcExchangecode, string tcBooktypecode, int tnVallan, string tcTradesxmlfile, string tcOperation, DateTime tdTransactiondate, string tcBooktype, string tcMembercode, Boolean tlClienttoclient)
        {
            // For client-to-client files with a sixth field a line books twice: the first client
            // with the signed quantity, the counter client with the opposite sign. ToList books
            // every line before All checks that each insert returned exactly one row.
            return ReadUpload(tcTradesxmlfile).SelectMany(f => (tlClienttoclient && f.Length > 5 ? new[] { f[0], f[5] } : new[] { f[0] }).Select((client, i) =>
                Book(User.FirmNumber, tcExchangecode, tcOperation, tcBooktypecode, tnVallan, tdTransactiondate, null, client, f[1], (i == 0 ? 1 : -1) * Qty(f), N(f[4])).Rows.Count)).ToList().All(n => n == 1);
        }

        /// <summary>
        /// Inserts one trade, taking firm, client and branch from clientmaster, and returns the
        /// inserted row, or no rows when the client is unknown. Blank segment becomes CM and type
        /// goes into productcode.
        /// </summary>
        internal DataTable Book(string firm, string exch, string seg, string book, int sett, DateTime date, string type, string client, string scrip, decimal qty, decimal rate)
        {
            return GetDataTable("insert into trades (firmnumber, financialyear, exchangecode, segment, booktypecode, settlementno, tradedate, clientcode, branchcode, productcode, scripcode, quantity, rate) " +
                "select firmnumber, :year, :exch, :seg, :book, :sett, :d, clientcode, branchcode, :type, :scrip, :qty, :rate from clientmaster where firmnumber = :firm and clientcode = :client returning clientcode, scripcode, quantity, rate",
                Param(":year", User.FinancialYear), Param(":exch", exch), Param(":seg", string.IsNullOrEmpty(seg) ? "CM" : seg), Param(":book", book), Param(":sett", sett), Param(":d", date.Date),
                Param(":type", type), Param(":scrip", scrip), Param(":qty", qty), Param(":rate", rate), Param(":firm", firm), Param(":client", client));
        }

        public string fn_getScripName(string tcScripcode)
        {
            // Unknown or blank scrip gives an empty string.
            return Convert.ToString(ExecuteScalar("select scripname from scripmaster where scripcode = :code", Param(":code", tcScripcode ?? "")));
        }

        /// <summary>Moves the file's booked trades to the new client at its net rate.</summary>
        public clsZipFile UpdateClientNameWithNetRate(string cFileName, string cOldClientCode, string cNewClientCode, string cExchCode, string cExchangeOperation, string cBooktypeCode, DateTime dTransactionDate)
        {
            // Gathers the updated rows of every file line.
            var moved = new DataTable();
            // Only file lines of the old client are used; each matches trades by exchange,
            // segment, book, date, scrip and signed quantity, so all trades alike in these move
            // together. The new rate is the new client's net rate on the line's side and rate.
            foreach (string[] f in ReadUpload(cFileName).Where(f => f[0] == cOldClientCode))
                moved.Merge(GetDataTable("update trades set clientcode = :new, rate = cast(:rate as numeric) where firmnumber = :firm and exchangecode = :exch and segment = coalesce(nullif(:seg, ''), 'CM') " +
                    "and booktypecode = :book and tradedate = :d and clientcode = :old and scripcode = :scrip and quantity = :qty returning clientcode, scripcode, rate",
                    Param(":new", cNewClientCode), Param(":rate", fn_getclientnetrate(cExchCode, "", "", 0, cNewClientCode, "", "", dTransactionDate, f[2], (double)N(f[4]), 0, "", 0)),
                    Param(":firm", User.FirmNumber), Param(":exch", cExchCode), Param(":seg", cExchangeOperation ?? ""), Param(":book", cBooktypeCode), Param(":d", dTransactionDate.Date),
                    Param(":old", cOldClientCode), Param(":scrip", f[1]), Param(":qty", Qty(f))));
            return ToZipFile(moved);
        }

        /// <summary>Each selected settlement's trade file (FileName when given) checked as the 3-argument form does, and booked into the settlement.</summary>
        public clsZipFile getAuotTrdUpload(string FileName, string TrnDate, ref List<ModAutoUploadResponse> loResponse, List<ModSettleExchMast> lstSettlement)
        {
            var lines = new List<ModAutoUploadResponse>();
            // Only settlements with Nselect set are processed.
            foreach (ModSettleExchMast s in lstSettlement.Where(s => s.Nselect))
            {
                // A given FileName replaces every settlement's own file, so that one file is
                // checked and booked into each selected settlement.
                string file = string.IsNullOrEmpty(FileName) ? s.CFILENAME : FileName;
                // Checking only fills the response list; Tradeupload then books the same file
                // whatever statuses came back.
                getAuotTrdUpload(file, TrnDate, ref lines);
                // Blank operation books into segment CM, and client-to-client lines are not split.
                Tradeupload(s.EXCHANGECODE, s.BOOKTYPECODE, s.SETTLEMENTNO, file, "", DateTime.Parse(TrnDate, CultureInfo.InvariantCulture), "", "", false);
            }
            // Returns the checks of every processed settlement together.
            loResponse.AddRange(lines);
            return ToZipFile(lines);
        }
    }
}
