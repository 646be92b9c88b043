/*
 * Loads uploaded files into the firm's tables, mostly through single SQL statements that read the
 * file text with uploadrows. The files cover haircuts, inactive scrips, margins, bank statements,
 * beneficiary holdings and e-KYC XML. It also builds export files for payment reversals, POA
 * registration, deliveries, arbitrage, clearing members and banned scrips. The delivery
 * conversions are thin wrappers that pick a separator, depository filter and flags for the private
 * Delivery query, and both banned-scrip exports share Ban. The Payments fragment is the common
 * source of payment rows for listing, reversing and marking payment requests, so the three select
 * payments the same way.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Model;

namespace BLL
{
    public class bllImportHairCut : bllBase
    {
        public bllImportHairCut(modUser user) : base(user)
        {
        }

        /// <summary>Saves the file's "scrip|name" lines as the exchange's inactive scrips.</summary>
        public string GetImportInactScrip(string tcFilename, string tcExch)
        {
            // Each line upserts one scrip, and a missing name field stores an empty name. The
            // count sums rows affected, so an updated scrip counts like a new one.
            int loaded = ReadUpload(tcFilename).Sum(f => ExecuteNonQuery("insert into inactivescrip values (:exch, :scrip, :name) on conflict (exchangecode, scripcode) do update set scripname = :name",
                Param(":exch", tcExch ?? ""), Param(":scrip", f[0].Trim()), Param(":name", f.Length > 1 ? f[1].Trim() : "")));
            return loaded + " scrip(s) imported";
        }

        public clsZipFile getMemberShipCode(string tcExchange, string p_Error)
        {
            // Only rows with a non-empty membership code.
            return ToZipFile(GetDataTable("select cexchangecode, cmembershipcode from exchangesetup where firmnumber = :firm and cexchangecode = :ex and cmembershipcode <> ''",
                Param(":firm", User.FirmNumber), Param(":ex", tcExchange ?? "")));
        }

        public clsZipFile GetMasterDetails()
        {
            // Banks and narrations share three columns, told apart by kind; the ORDER BY sorts the
            // whole union.
            return ToZipFile(GetDataTable("select 'BANK' kind, bankcode code, bankname name from bankmaster where firmnumber = :firm union all " +
                "select 'NARRATION', narrationcode, narration from narrationmaster where firmnumber = :firm order by 1, 2", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Client rows of the payments the file lists.</summary>
        const string Payments = "from ledger l join uploadrows(:f) u on u.f[1] = l.voucherno where l.firmnumber = :firm and l.amount > 0 and (l.vouchertype like '%P' or l.vouchertype = 'RTGS')";

        public clsZipFile ReversePaymentdet(string tcPaymentfile)
        {
            // Lists every matched payment, whatever its date, without changing anything.
            return ToZipFile(GetDataTable("select l.voucherno, l.clientcode, l.amount " + Payments,
                Param(":f", FileText(tcPaymentfile)), Param(":firm", User.FirmNumber)));
        }

        /// <summary>Reverses the file's payments of tdTransactiondate: a journal from the client to tcDebitAc, a receipt from it to the bank.</summary>
        public clsZipFile Exportpaymentreverse(string tcPaymentfile, string tcDebitAc, string tcJvseriescode, string tcReceiptseriescode, DateTime tdTransactiondate, DateTime tdJvdate,
            string tcJvnarrationcode, string tcJvnarration1, string tcJvnarration2, string tcJvnarration3, string tcJvnarration4, DateTime tdRecdate, string tcRecNarrationcode,
            string tcRecnarration1, string tcRecnarration2, string tcRecnarration3, string tcRecnarration4)
        {
            // Prepends the master narration of the code to the four free lines, drops blank or
            // null parts and joins with spaces. E.g. master "Reversal" with lines "of", "", null,
            // "cheque" gives "Reversal of cheque". An unknown code gives null through the as-cast
            // and is dropped.
            Func<string, string[], string> narr = (code, lines) => string.Join(" ", lines.Prepend(ExecuteScalar("select narration from narrationmaster where firmnumber = :firm and narrationcode = :c",
                Param(":firm", User.FirmNumber), Param(":c", code ?? "")) as string).Where(t => !string.IsNullOrWhiteSpace(t)));
            // Payments are narrowed to tdTransactiondate, and b is the same voucher's negative
            // (bank) leg. A 500 payment to client C yields four rows: JV C -500 and debit account
            // +500; BR debit account -500 and b's account +500 with cashbank true. Voucher numbers
            // become the series code, a dash and the original number, e.g. JV1-77.
            return ToZipFile(GetDataTable(@"insert into ledger (firmnumber, voucherno, vouchertype, voucherdate, clientcode, amount, narration, seriescode, cashbank)
 select :firm, x.sr || '-' || l.voucherno, x.vt, x.d, x.code, x.amt, x.narr, x.sr, x.cb from (select l.* " + Payments + @" and l.voucherdate = :td) l
 join ledger b on b.firmnumber = l.firmnumber and b.voucherno = l.voucherno and b.amount < 0 cross join lateral (values ('JV', :js, :jd, l.clientcode, -l.amount, :jn, false),
 ('JV', :js, :jd, :dr, l.amount, :jn, false), ('BR', :rs, :rd, :dr, -l.amount, :rn, false), ('BR', :rs, :rd, b.clientcode, l.amount, :rn, true)) x(vt, sr, d, code, amt, narr, cb)
 returning clientcode, amount, narration", Param(":f", FileText(tcPaymentfile)), Param(":firm", User.FirmNumber), Param(":td", tdTransactiondate.Date),
                Param(":dr", tcDebitAc ?? ""), Param(":js", tcJvseriescode ?? ""), Param(":jd", tdJvdate.Date), Param(":rs", tcReceiptseriescode ?? ""), Param(":rd", tdRecdate.Date),
                Param(":jn", narr(tcJvnarrationcode, new[] { tcJvnarration1, tcJvnarration2, tcJvnarration3, tcJvnarration4 })),
                Param(":rn", narr(tcRecNarrationcode, new[] { tcRecnarration1, tcRecnarration2, tcRecnarration3, tcRecnarration4 }))));
        }

        /// <summary>Marks reversed (R) the payment requests of the file's payments (same client and amount).</summary>
        public string UpdateReversalPayReq(string tcPaymentreversal)
        {
            // Matches on the client and amount pair, so every request of that client with that
            // amount is marked R, whatever its date.
            int rows = ExecuteNonQuery("update paymentrequest p set status = 'R' where p.firmnumber = :firm and (p.clientcode, p.amount) in (select l.clientcode, l.amount " + Payments + ")",
                Param(":f", FileText(tcPaymentreversal)), Param(":firm", User.FirmNumber));
            return rows + " reversed";
        }

        public string getImpotSpiceReversal(string tcFilename, string tcOptionType, string tcExchange, string tcOperation, string tcSegmentPer, long tnSpanShot, DateTime tdTransDt, out clsZipFile loClsZip)
        {
            // The value is the second field times the percentage over 100, and a blank percentage
            // counts as 100: 200 with "50" stores 100. tnSpanShot 0 takes all lines; any other
            // value takes only lines whose third field equals it as text. A repeated code for the
            // same date, exchange and kind is overwritten.
            System.Data.DataTable rows = GetDataTable(@"insert into exchmargin select :firm, :d, :ex, :kind, u.f[1], cast(u.f[2] as numeric) * cast(coalesce(nullif(:per, ''), '100') as numeric) / 100
 from uploadrows(:f) u where :shot = 0 or u.f[3] = cast(:shot as text) on conflict (firmnumber, margindate, exchangecode, kind, code) do update set value = excluded.value returning code, value",
                Param(":firm", User.FirmNumber), Param(":d", tdTransDt.Date), Param(":ex", tcExchange ?? ""), Param(":kind", tcOptionType ?? ""), Param(":per", tcSegmentPer ?? ""),
                Param(":f", FileText(tcFilename)), Param(":shot", tnSpanShot));
            loClsZip = ToZipFile(rows);
            return rows.Rows.Count + " row(s) imported";
        }

        public clsZipFile getDpDetails()
        {
            return ToZipFile(GetDataTable("select kind, dpcode, dpname, depository, dpid from dpmaster where firmnumber = :firm order by 1, 2", Param(":firm", User.FirmNumber)));
        }

        public string getPOARegistration(string tcExchange, string tcDpId, string tcPOAId, string tcSpicePOAFile, out clsZipFile vFileDetail, string tcOptionType, string tcDDPIclient, out List<string> lcOutfile)
        {
            // Clients with a demat account at the DP, active, and either any segment (blank
            // exchange) or the exchange in their comma-separated segments. A blank tcDDPIclient
            // takes every client. Nothing matches unless the POA id exists for that option type.
            var rows = GetDataTable(@"select p.poaid, p.poaname, d.dpid, d.beneficiaryid, c.clientcode, c.clientname, c.pan from clientmaster c
 join clientdpaccount d on d.firmnumber = c.firmnumber and d.clientcode = c.clientcode join poaidmaster p on p.firmnumber = c.firmnumber and p.poaid = :poa and p.optiontype = :opt
 where c.firmnumber = :firm and d.dpid = :dp and c.active and (:ex = '' or :ex = any(string_to_array(c.segments, ','))) and :cl in ('', c.clientcode) order by c.clientcode",
                Param(":poa", tcPOAId ?? ""), Param(":opt", tcOptionType ?? ""), Param(":firm", User.FirmNumber), Param(":dp", tcDpId ?? ""), Param(":ex", tcExchange ?? ""), Param(":cl", tcDDPIclient ?? ""));
            vFileDetail = ToZipFile(rows);
            lcOutfile = new List<string>();
            // The file is written only when the grid is non-null, and its name is the one entry of
            // lcOutfile.
            if (vFileDetail != null)
                lcOutfile.Add(WriteExportFile(SafeFileName(tcSpicePOAFile, "poa.txt"), rows, "|", false).ZipName);
            return rows.Rows.Count + " client(s) registered";
        }

        public clsZipFile getRCBCLMaster()
        {
            return ToZipFile(GetDataTable("select cccode, ccname from clearingcode where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getRCBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, string tcFiletoimport, out clsZipFile vFileDetail, DateTime tdPayoutdate, int tnCommonFormat)
        {
            // tnCommonFormat 1 writes comma-separated, else pipe-separated; all clients, not only
            // arbitrage ones.
            return Delivery(tcFilename, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcDepository, tcExchangeOperation, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype,
                tdPayoutdate, tnCommonFormat == 1 ? "," : "|", 0, out vFileDetail);
        }

        public clsZipFile getNSEPrnFile(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, string tcFiletype, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, string tcCdslFiletoimport, string tcNsdlFiletoImport, out clsZipFile vFileDetail, DateTime tdPayoutdate)
        {
            // tcFiletype acts as the depository filter, and the output is always comma-separated.
            return Delivery(tcFilename, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcFiletype, tcExchangeOperation, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype,
                tdPayoutdate, ",", 0, out vFileDetail);
        }

        public clsZipFile getARBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, string tcFiletoimport, DateTime tdPayoutDate, out clsZipFile vFileDetail)
        {
            // Arbitrage clients only (arb 1), pipe-separated.
            return Delivery(tcFilename, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tcDepository, tcExchangeOperation, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype,
                tdPayoutDate, "|", 1, out vFileDetail);
        }

        public clsZipFile getNSESqOffConversion(string tcFilename, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, out string tcFileimport, out clsZipFile vFileDetail, int tnIgnoreStt, int tnCommonfileformat)
        {
            // No depository filter and no direct booking; the transaction date doubles as
            // execution date. tnCreditcloseout 1 keeps the amount column.
            clsZipFile rows = Delivery(tcFilename, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, "", tcExchangeOperation, 0, "", "", tdTransactiondate,
                tnCommonfileformat == 1 ? "," : "|", 0, out vFileDetail, tnCreditcloseout == 1);
            // Empty when Delivery wrote no file.
            tcFileimport = vFileDetail?.ZipName ?? "";
            return rows;
        }

        public string CheckTradeRole(string strRoleName)
        {
            // Counts the current user's rows for the role; one or more gives Y.
            return Convert.ToInt32(ExecuteScalar("select count(*) from userrole where username = :u and rolename = :r", Param(":u", User.UserName), Param(":r", strRoleName ?? ""))) > 0 ? "Y" : "N";
        }

        public clsZipFile getSeriesBankDetails()
        {
            return ToZipFile(GetDataTable("select v.bankcode, b.bankname, v.vouchertype, v.prefix from voucherseries v left join bankmaster b on b.firmnumber = v.firmnumber and b.bankcode = v.bankcode where v.firmnumber = :firm order by 1, 3",
                Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getExtBankFileInterface(string tcFilename, string tcSeries, string tcBankcode, string tcExchange, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, int tnAngleselection, int tnIgnoreThirdpartychq, string tcFiletype, string tcBanktype, int tnProductcode, string tcFiletoimport, out clsZipFile vFileDetail, string tcMainFilename, int tnAccountnumberpluscode, int tnPurpose)
        {
            // Lines are "date dd/mm/yyyy|client|bank account|cheque|amount", and lines of unknown
            // clients drop out in the join. tnIgnoreThirdpartychq 0 keeps all of them; any other
            // value keeps only lines whose account equals the client's bankaccount. Blank
            // narration lines are skipped when joining.
            var rows = GetDataTable(@"select to_date(u.f[1], 'DD/MM/YYYY') voucherdate, c.clientcode, c.clientname, trim(u.f[4]) chequeno, cast(u.f[5] as numeric) amount,
 :sr seriescode, :bank bankcode, :ex exchangecode, :pc productcode, :narr narration from uploadrows(:f) u join clientmaster c on c.firmnumber = :firm and c.clientcode = trim(u.f[2])
 where :tp = 0 or c.bankaccount = trim(u.f[3]) order by u.n", Param(":sr", tcSeries ?? ""), Param(":bank", tcBankcode ?? ""), Param(":ex", tcExchange ?? ""), Param(":pc", tnProductcode),
                Param(":narr", string.Join(" ", new[] { tcNarration1, tcNarration2, tcNarration3, tcNarration4 }.Where(n => !string.IsNullOrWhiteSpace(n)))),
                Param(":f", FileText(tcFilename)), Param(":firm", User.FirmNumber), Param(":tp", tnIgnoreThirdpartychq));
            // The export file is written only when some line matched.
            vFileDetail = rows.Rows.Count == 0 ? null : WriteExportFile(SafeFileName(tcFiletoimport, "bankimport.txt"), rows, "|", false);
            return ToZipFile(rows);
        }

        public clsZipFile getBenInformation(DateTime tdBenStkDate, int tnAngleSelection, string tcFiletoimport, int tnBenexchange, string tcFirmfilter, string vOptionType, string tcExchange, out clsZipFile vFileDetail)
        {
            // Lines are "dpid|beneficiary|isin|quantity"; the client comes from the demat account,
            // the scrip from the ISIN. "No client" takes precedence over "No scrip". The two
            // data-modifying WITH parts run even though the final select does not read them: bad
            // lines go to beninvalid, good ones to dematinout as trantype I, source BEN. A
            // non-blank tcFirmfilter replaces the user's firm, and tnBenexchange other than 1
            // stores a blank exchange.
            var rows = GetDataTable(@"with m as (select u.f[1] dpid, u.f[2] ben, u.f[3] isin, cast(u.f[4] as numeric) qty, a.clientcode, s.scripcode from uploadrows(:f) u
 left join clientdpaccount a on a.firmnumber = :firm and a.dpid = u.f[1] and a.beneficiaryid = u.f[2] left join scripmaster s on s.isin = u.f[3]),
 r as (select m.*, case when clientcode is null then 'No client' when scripcode is null then 'No scrip' else '' end remarks from m),
 x as (insert into beninvalid (firmnumber, optionname, dpid, beneficiaryid, isin, quantity, remarks) select :firm, :opt, dpid, ben, isin, qty, remarks from r where remarks <> ''),
 y as (insert into dematinout (firmnumber, exchangecode, transdate, clientcode, scripcode, trantype, quantity, dpid, beneficiaryid, source)
 select :firm, :ex, :d, clientcode, scripcode, 'I', qty, dpid, ben, 'BEN' from r where remarks = '') select * from r",
                Param(":f", FileText(tcFiletoimport)), Param(":firm", string.IsNullOrWhiteSpace(tcFirmfilter) ? User.FirmNumber : tcFirmfilter), Param(":opt", vOptionType ?? ""),
                Param(":ex", tnBenexchange == 1 ? tcExchange ?? "" : ""), Param(":d", tdBenStkDate.Date));
            // The out file holds the rejected lines; the return value holds the booked ones.
            vFileDetail = ToZipFile(new System.Data.DataView(rows, "remarks <> ''", "", System.Data.DataViewRowState.CurrentRows).ToTable());
            return ToZipFile(new System.Data.DataView(rows, "remarks = ''", "", System.Data.DataViewRowState.CurrentRows).ToTable());
        }

        public clsZipFile getFirmMaster()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname, financialyear from multicompany order by 1"));
        }

        public List<clsZipFile> getArbitrageClients(int tnAngleSelection, DateTime tdCloseoutdate, string tcFohavingfilter, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnOnlyAbitrageclients)
        {
            // cmqty is the settlement's net per client and scrip. foqty sums the client's trades
            // on exchange tcFohavingfilter up to the date whose scrip code starts with the cash
            // scrip code, e.g. ABC takes ABCFUT. tnOnlyAbitrageclients 0 lists all clients; any
            // other value lists only arbitrage clients.
            var rows = GetDataTable(@"select t.clientcode, c.clientname, t.scripcode, sum(t.quantity) cmqty, a.clientcode is not null arbitrage, (select coalesce(sum(f.quantity), 0) from trades f
 where f.firmnumber = t.firmnumber and f.clientcode = t.clientcode and f.exchangecode = :fo and f.tradedate <= :d and f.scripcode like t.scripcode || '%') foqty
 from trades t join clientmaster c on c.firmnumber = t.firmnumber and c.clientcode = t.clientcode left join arbitrageclient a on a.firmnumber = t.firmnumber and a.clientcode = t.clientcode
 where t.firmnumber = :firm and t.exchangecode = :ex and t.booktypecode = :bt and t.settlementno = :st and (:only = 0 or a.clientcode is not null) group by t.firmnumber, 1, 2, 3, 5 order by 1, 3",
                Param(":fo", tcFohavingfilter ?? ""), Param(":d", tdCloseoutdate.Date), Param(":firm", User.FirmNumber), Param(":ex", tcExchangecode ?? ""), Param(":bt", tcBooktypecode ?? ""),
                Param(":st", tnSettlement), Param(":only", tnOnlyAbitrageclients));
            // The list is empty instead of holding a null when ToZipFile returns null.
            return new[] { ToZipFile(rows) }.Where(z => z != null).ToList();
        }

        public List<clsZipFile> getClearingMembers(int tnSimplymergefile, DateTime tdCloseoutdate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcPs03file, string tcPs04file)
        {
            // Trailing blanks of the first file are trimmed so the two files join with a single
            // newline.
            string text = FileText(tcPs03file).TrimEnd() + "\n" + FileText(tcPs04file);
            if (tnSimplymergefile == 1)
            {
                // Merge-only mode saves the joined text as CM plus the settlement number and
                // returns just that name, without any query.
                System.IO.File.WriteAllText(getDownloadPath("CM" + tnSettlement + ".txt"), text);
                return new List<clsZipFile> { new clsZipFile { ZipName = "CM" + tnSettlement + ".txt" } };
            }
            // Only lines whose second field equals the settlement and whose clearing code is
            // known, summed per code and scrip. The EXISTS gives no rows at all unless that
            // settlement ends on or before the close-out date.
            var rows = GetDataTable(@"select trim(u.f[1]) cccode, c.ccname, trim(u.f[3]) scripcode, sum(cast(u.f[4] as numeric)) quantity from uploadrows(:f) u
 join clearingcode c on c.firmnumber = :firm and c.cccode = trim(u.f[1]) where cast(u.f[2] as int) = :st and exists (select 1 from settlementmaster s
 where s.firmnumber = :firm and s.exchangecode = :ex and s.booktypecode = :bt and s.settlementno = :st and s.enddate <= :d) group by 1, 2, 3 order by 1, 3",
                Param(":f", text), Param(":firm", User.FirmNumber), Param(":st", tnSettlement), Param(":ex", tcExchangecode ?? ""), Param(":bt", tcBooktypecode ?? ""), Param(":d", tdCloseoutdate.Date));
            return new[] { ToZipFile(rows) }.Where(z => z != null).ToList();
        }

        public clsZipFile getFOBanScripExport(string tcMarketfile, string tcBannedfile, string tcOperation, DateTime tdTransactiondate, out clsZipFile vFileDetail)
        {
            var rows = Ban(tcMarketfile, tcBannedfile, tcOperation, tdTransactiondate);
            // The comma-separated file is written only when Ban returns rows.
            vFileDetail = rows.Rows.Count == 0 ? null : WriteExportFile("fobanscrip.txt", rows, ",", false);
            return ToZipFile(rows);
        }

        public clsZipFile Omnenowderivativesbanned(string tcMarketfile, string tcBannedfile, string tcOperation, out string tcBannedscrips, DateTime tdTransactiondate, out string tcUnbannedscrips, bool tlOmnesysfile, string tcExchangecode, out clsZipFile vFileDetail)
        {
            var rows = Ban(tcMarketfile, tcBannedfile, tcOperation, tdTransactiondate);
            var list = rows.Rows.Cast<System.Data.DataRow>();
            // Joins Ban's scrip codes of one status with commas, keeping Ban's order.
            Func<string, string> scrips = st => string.Join(",", list.Where(r => (string)r["status"] == st).Select(r => (string)r["scripcode"]));
            tcBannedscrips = scrips("BANNED");
            tcUnbannedscrips = scrips("UNBANNED");
            vFileDetail = null;
            if (tcBannedscrips != "")
            {
                // One scrip per line; when tlOmnesysfile is true each line is the exchange code, a
                // comma and the scrip.
                System.IO.File.WriteAllLines(getDownloadPath("banned.txt"), tcBannedscrips.Split(',').Select(s => tlOmnesysfile ? tcExchangecode + "," + s : s));
                vFileDetail = new clsZipFile { ZipName = "banned.txt" };
            }
            return ToZipFile(rows);
        }

        public clsZipFile getImportEKYC(getEKYCImport vgetEKYCImport, string tcModified, string tcCalledFrom)
        {
            // Backslashes in the given directory become forward slashes; a blank directory means
            // the download path.
            string dir = string.IsNullOrWhiteSpace(vgetEKYCImport.icxmldirectory) ? getDownloadPath() : vgetEKYCImport.icxmldirectory.Replace('\\', '/');
            var data = new System.Data.DataSet();
            data.ReadXml(System.IO.Path.Combine(dir, SafeFileName(vgetEKYCImport.icxmlfilename, "")));
            // Only the first table of the XML is read, and it must have clientcode, clientname,
            // pan, email and mobileno columns.
            var rows = data.Tables[0];
            rows.Columns.Add("status");
            // Unless the modified flag is Y, a conflicting client is left unchanged, RETURNING
            // yields nothing and the status falls back to "Exists". xmax 0 marks a freshly
            // inserted row ("Added"); otherwise the row was updated ("Modified"). tcModified, when
            // not null, wins over icmodified.
            foreach (System.Data.DataRow r in rows.Rows)
                r["status"] = ExecuteScalar(@"insert into clientmaster (firmnumber, clientcode, clientname, pan, email, mobileno) values (:firm, :c, :n, :p, :e, :m) on conflict (firmnumber, clientcode)
 do update set clientname = :n, pan = :p, email = :e, mobileno = :m, modifieddate = current_date where :mod = 'Y' returning case when xmax = 0 then 'Added' else 'Modified' end",
                    Param(":firm", User.FirmNumber), Param(":c", String(r["clientcode"], true)), Param(":n", String(r["clientname"], true)), Param(":p", String(r["pan"], true)),
                    Param(":e", String(r["email"], true)), Param(":m", String(r["mobileno"], true)), Param(":mod", tcModified ?? vgetEKYCImport.icmodified ?? "")) ?? "Exists";
            // The response file goes into the same directory, with one "clientcode|status" line
            // per XML row.
            System.IO.File.WriteAllLines(System.IO.Path.Combine(dir, SafeFileName(vgetEKYCImport.icreponsefilename, "response.txt")),
                rows.Rows.Cast<System.Data.DataRow>().Select(r => r["clientcode"] + "|" + r["status"]));
            return ToZipFile(rows);
        }

        public clsZipFile getImportEKYC_BOB(getEKYCImport vgetEKYCImport, string tcModified, string tcCalledFrom)
        {
            return getImportEKYC(vgetEKYCImport, tcModified, tcCalledFrom);
        }

        public string GetImportHairCut(string tcFilename, string tcExchange, DateTime tdTransactionDate, int tnImpTZScrip, string lcmainfilename, int tnApprovedScrip, int tnmutualver, int inapplytopledgescrips, out clsZipFile loClsZip, int tnISINimport, string tcupdatehaircut, int tnUpdateELM)
        {
            // Reads the upload from DownloadServices/BAK under the application base directory
            // instead of through FileText.
            string file = PathCombine(AppDomain.CurrentDomain.BaseDirectory, "DownloadServices/BAK/" + SafeFileName(tcFilename, ""));
            // With tnISINimport 1 the first field is looked up as an ISIN and replaced by its
            // scrip code; an unmatched value, or any value when the flag is off, is stored as
            // given. A repeated scrip for the exchange and date keeps the last haircut.
            System.Data.DataTable rows = GetDataTable(@"insert into scriphaircut select :ex, :d, coalesce(s.scripcode, u.f[1]), cast(u.f[2] as numeric) from uploadrows(:f) u
 left join scripmaster s on :isin = 1 and s.isin = u.f[1] on conflict (exchangecode, transdate, scripcode) do update set haircut = excluded.haircut returning scripcode, haircut",
                Param(":ex", tcExchange ?? ""), Param(":d", tdTransactionDate.Date), Param(":f", System.IO.File.ReadAllText(file)), Param(":isin", tnISINimport));
            // Copies every haircut of that exchange and date, not only this file's, onto the
            // firm's pledge scrips with the same code.
            if (inapplytopledgescrips == 1)
                ExecuteNonQuery("update bankpledgescrip p set haircut = h.haircut from scriphaircut h where p.firmnumber = :firm and h.exchangecode = :ex and h.transdate = :d and h.scripcode = p.scripcode",
                    Param(":firm", User.FirmNumber), Param(":ex", tcExchange ?? ""), Param(":d", tdTransactionDate.Date));
            loClsZip = ToZipFile(rows);
            return rows.Rows.Count + " scrip(s) imported";
        }

        public clsZipFile getExchangeMaster()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by 1"));
        }

        public clsZipFile Ftodinvar(string tcFilename, string tcOperation, double tnAddpercentage, int tnAddVarToCurrent)
        {
            // tcOperation is stored as the exchange code. A line's var is the file value plus
            // tnAddpercentage, e.g. 10 + 2 = 12. With tnAddVarToCurrent 1 an existing 5 becomes
            // 17, otherwise 12.
            return ToZipFile(GetDataTable(@"insert into odinvarmargin as o select :firm, :ex, u.f[1], cast(u.f[2] as numeric) + :add from uploadrows(:f) u
 on conflict (firmnumber, exchangecode, scripcode) do update set varmargin = excluded.varmargin + case when :cur = 1 then o.varmargin else 0 end returning scripcode, varmargin",
                Param(":firm", User.FirmNumber), Param(":ex", tcOperation ?? ""), Param(":f", FileText(tcFilename)), Param(":add", tnAddpercentage), Param(":cur", tnAddVarToCurrent)));
        }

        /// <summary>A settlement's net delivery per client and scrip (trades up to td) to the default demat account of the depository asked ('' all):
        /// sales for a PAYIN operation, else purchases; arb 1 only arbitrage clients; direct 1 books them in dematinout (DIRECT) on exec. Written to file.</summary>
        clsZipFile Delivery(string file, string ex, string bt, int st, DateTime td, string dep, string op, int direct, string nsdlBook, string cdslBook, DateTime exec, string sep, int arb,
            out clsZipFile detail, bool amount = false)
        {
            // The depository is NSDL when the DP id starts with IN, else CDSL, and it picks the
            // NSDL or CDSL book type. A PAYIN operation keeps nets below zero (sales), any other
            // keeps nets above zero; the stored quantity is the absolute net, so -50 on pay-in
            // gives 50. With direct 1 the rows are also booked in dematinout as I (pay-in) or O,
            // dated exec.
            var rows = GetDataTable(@"with r as (select t.clientcode, s.isin, t.scripcode, abs(sum(t.quantity)) quantity, abs(sum(t.quantity * t.rate)) amount, d.dpid, d.beneficiaryid, x.dep,
 case x.dep when 'NSDL' then :nb else :cb end booktype, cast(:exec as date) execdate from trades t join scripmaster s on s.scripcode = t.scripcode
 join clientdpaccount d on d.firmnumber = t.firmnumber and d.clientcode = t.clientcode and d.isdefault cross join lateral (select case when d.dpid like 'IN%' then 'NSDL' else 'CDSL' end dep) x
 where t.firmnumber = :firm and t.exchangecode = :ex and t.booktypecode = :bt and t.settlementno = :st and t.tradedate <= :td and :dep in ('', x.dep)
 and (:arb = 0 or t.clientcode in (select clientcode from arbitrageclient where firmnumber = :firm)) group by 1, 2, 3, 6, 7, 8
 having sum(t.quantity) * (case when :payin then -1 else 1 end) > 0),
 i as (insert into dematinout (firmnumber, exchangecode, booktypecode, settlementno, transdate, clientcode, scripcode, trantype, quantity, depository, dpid, beneficiaryid, source)
 select :firm, :ex, :bt, :st, :exec, clientcode, scripcode, case when :payin then 'I' else 'O' end, quantity, dep, dpid, beneficiaryid, 'DIRECT' from r where :direct = 1)
 select * from r order by 1, 3", Param(":nb", nsdlBook ?? ""), Param(":cb", cdslBook ?? ""), Param(":exec", exec.Date), Param(":firm", User.FirmNumber), Param(":ex", ex ?? ""),
                Param(":bt", bt ?? ""), Param(":st", st), Param(":td", td.Date), Param(":dep", (dep ?? "").ToUpper()), Param(":arb", arb),
                Param(":payin", (op ?? "").ToUpper().StartsWith("PAYIN")), Param(":direct", direct));
            // The amount column survives only when the caller asks for it.
            if (!amount)
                rows.Columns.Remove("amount");
            // The file uses the caller's separator and is written only when there are rows.
            detail = rows.Rows.Count == 0 ? null : WriteExportFile(SafeFileName(file, "delivery.txt"), rows, sep, false);
            return ToZipFile(rows);
        }

        /// <summary>Scrips of the banned file not in the market file (BANNED) and of the market file not in the banned file (UNBANNED); op '' or ALL gives both.</summary>
        System.Data.DataTable Ban(string market, string banned, string op, DateTime date)
        {
            // Codes are trimmed, uppercased and deduplicated before the full join, so only
            // one-sided codes remain. Banned {A,B} with market {B,C} gives A BANNED and C
            // UNBANNED. The operation is compared in upper case, so "all" or "banned" work too.
            return GetDataTable(@"with b as (select distinct upper(trim(f[1])) s from uploadrows(:b)), m as (select distinct upper(trim(f[1])) s from uploadrows(:m))
 select * from (select coalesce(b.s, m.s) scripcode, case when m.s is null then 'BANNED' else 'UNBANNED' end status, cast(:d as date) transdate from b full join m on b.s = m.s
 where b.s is null or m.s is null) x where upper(:op) in ('', 'ALL', status) order by 2, 1", Param(":b", FileText(banned)), Param(":m", FileText(market)), Param(":d", date.Date), Param(":op", op ?? ""));
        }
    }
}
