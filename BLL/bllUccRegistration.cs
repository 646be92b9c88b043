/*
 * Selects clients for UCC and KRA/FATCA registration, writes pipe-delimited export files and
 * records exchange responses. One filtered query, Clients, serves the list, the UCC export and the
 * KRA export, and ClientBinds supplies its sixteen binds in one place. Exports and responses both
 * upsert clientucc rows keyed by firm, client and exchange. The only-unexported flag reads that
 * same table, so an exported client drops out of later unexported runs until the clear option
 * deletes that exchange's rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllUccRegistration : bllBase
    {
        public bllUccRegistration(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Each 0/1 flag switches its condition off at 0, or at 1 for the all- flags. :unexp 1
        /// drops clients already holding a clientucc row on :seg. :pan and :bank 1 need non-empty
        /// values, and :inact 1 keeps active clients. With :alld 0 the dates apply to the modified
        /// date when :mod is 1, else to the creation date. FATCA joins only taboption '1' rows. No
        /// order clause, so callers can append conditions.
        /// </summary>
        const string Clients = @"select c.clientcode, c.clientname, c.pan, c.branchcode, c.category, c.email, c.mobileno, c.bankcode, c.bankaccount, k.krastatus, f.taxcountry
  from clientmaster c left join clientkra k on k.firmnumber = c.firmnumber and k.clientcode = c.clientcode
  left join clientfatca f on f.firmnumber = c.firmnumber and f.clientcode = c.clientcode and f.taboption = '1'
 where c.firmnumber = :firm and (:seg = '' or :seg = any(string_to_array(c.segments, ',')))
   and (:unexp = 0 or not exists (select 1 from clientucc u where u.firmnumber = c.firmnumber and u.clientcode = c.clientcode and u.exchangecode = :seg))
   and (:pan = 0 or coalesce(c.pan, '') <> '') and (:bank = 0 or coalesce(c.bankaccount, '') <> '') and (:inact = 0 or c.active)
   and (:allbr = 1 or c.branchcode = :br) and (:allcl = 1 or c.clientcode between :c1 and :c2) and (:onlymod = 0 or c.modifieddate is not null)
   and (:alld = 1 or (case when :mod = 1 then c.modifieddate else c.createddate end) between :d1 and :d2)";

        /// <summary>The binds of Clients: the firm's clients on the exchange seg ('' any), by the flags; dates only when allDates is 0.</summary>
        static OracleParameter[] ClientBinds(string firm, string seg, int unexported, int pan, int bank, int inactive, int allBranch, string branch,
            int allClients, string from, string to, int onlyModified, int allDates, int modifiedDate, DateTime d1, DateTime d2)
        {
            // Null strings bind as empty strings, so a null seg means any exchange. Dates are
            // bound as their Date part.
            return new[] { Param(":firm", firm ?? ""), Param(":seg", seg ?? ""), Param(":unexp", unexported), Param(":pan", pan), Param(":bank", bank), Param(":inact", inactive),
                Param(":allbr", allBranch), Param(":br", branch ?? ""), Param(":allcl", allClients), Param(":c1", from ?? ""), Param(":c2", to ?? ""),
                Param(":onlymod", onlyModified), Param(":alld", allDates), Param(":mod", modifiedDate), Param(":d1", d1.Date), Param(":d2", d2.Date) };
        }

        public clsZipFile GetSearchClient(string tcfirmfilter, string tcFiletrcond, string tcBranchFilter, string tcSubmainstring)
        {
            // Empty firm or branch filters match all. The search text is a case-insensitive prefix
            // of the code or the name, so 'ab' finds 'ABC01'.
            return ToZipFile(GetDataTable(@"select clientcode, clientname, branchcode from clientmaster where :firm in ('', firmnumber) and :br in ('', branchcode)
   and (upper(clientcode) like upper(:s) || '%' or upper(clientname) like upper(:s) || '%') order by 1",
                Param(":firm", tcfirmfilter ?? ""), Param(":br", tcBranchFilter ?? ""), Param(":s", tcSubmainstring ?? "")));
        }

        public clsZipFile GetFirm()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany order by 1"));
        }

        public clsZipFile GetBranch()
        {
            return ToZipFile(GetDataTable("select firmnumber, branchcode, branchname from branchmaster order by 1, 2"));
        }

        public clsZipFile GetExchange(out string[] RoleButton)
        {
            // RoleButton carries the UccRegistration option's role buttons alongside the exchange
            // list.
            RoleButton = RoleButtons("UccRegistration");
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by 1"));
        }

        /// <summary>Reads the response file (clientcode|status a line) into the clients' UCC status on the exchange, or their KRA status.</summary>
        public string ExecuteUccResponce(string tcFirmnumber, string tcExchOperation, string tcResponcefile, bool tlKraucc)
        {
            // Affected-row counts add up over the lines, so a KRA line for an unknown client adds
            // 0 to the reported total.
            int count = 0;
            // A line without a status field binds an empty status. The UCC code is stored equal to
            // the client code, and a repeated client line only overwrites the status.
            foreach (string[] line in ReadUpload(tcResponcefile))
                count += ExecuteNonQuery(tlKraucc ? "update clientkra set krastatus = :st where firmnumber = :firm and clientcode = :cl"
                    : @"insert into clientucc (firmnumber, clientcode, exchangecode, ucccode, status) values (:firm, :cl, :ex, :cl, :st)
 on conflict (firmnumber, clientcode, exchangecode) do update set status = excluded.status",
                    Param(":firm", tcFirmnumber), Param(":cl", line[0].Trim()), Param(":ex", tcExchOperation), Param(":st", line.Length > 1 ? line[1].Trim() : ""));
            return count + " records updated";
        }

        public clsZipFile GetUCCClientlist(string tcExchcode, int tnCompulsoryBank, int tnOnlyUnexportedClients, int tnIgnoreInActiveclient, int tnExportOnlyPan,
            int tnEntireclient, string tcStartClient, string tcEndclient, int tnentirebranch, string tcStartBranch, string tcOpeningDatecriteria, bool tlEntiredate,
            bool tlModifiedDate, DateTime tdStartdate, DateTime tdEnddate, string tcfirmnumber, string tcExchOperation, bool tlCashsegment, bool tlKraucc,
            int tnBulkemailmobile, int tnCommodityItemsTradingstatus, int tnBulkIncome, int tnAccountclosure, int tnBulkAddressModification, int tnUnfreezeUccFile)
        {
            // tlModifiedDate sets both the only-modified flag and the modified-over-created
            // choice, so a modified-date search also drops never-modified clients.
            return ToZipFile(GetDataTable(Clients + " order by 1", ClientBinds(tcfirmnumber, tcExchcode, tnOnlyUnexportedClients, tnExportOnlyPan, tnCompulsoryBank,
                tnIgnoreInActiveclient, tnentirebranch, tcStartBranch, tnEntireclient, tcStartClient, tcEndclient, tlModifiedDate ? 1 : 0, tlEntiredate ? 1 : 0,
                tlModifiedDate ? 1 : 0, tdStartdate, tdEnddate)));
        }

        /// <summary>For each exchange named on a line of tcXmlfile, writes UCC_exchange_batch.txt of its clients by the filters and marks them exported.</summary>
        public List<clsZipFile> CreateUCCFile(string tcXmlfile, int tnSelectiveclient, int tnOnlyUnexported, int tnOnlyPAN, int tnEntireBranch, string tcBranchcode,
            string tcStartClient, string tcEndClient, int tnBatchnumber, int tnIgnoreInactivecl, int tnCompulsorybank, int tnBulkModification, int tnClearExportedcl,
            int tncashorderivative, int tnonlyModified, int tnBankBranch, DateTime tdStartdate, DateTime tdEnddate, int tnBulkEmailmobilemodification, int tnUIDUpdation,
            int tnCommodityItemsTradingstatus, bool tbAPIlink, List<SoftwareInstallRecord> _mlist, int tnBulkIncome, int tnAccountclosure, int tnBseCustodian,
            int tnBulkAddressModification, int tnNewFomat, int tnBulkBseBankDetails, int tnUnfreezeUccFile, string tcBSEMMFD, int tnBSEMBulk)
        {
            var files = new List<clsZipFile>();
            foreach (string exchange in ReadUpload(tcXmlfile).Select(line => line[0].Trim()))
            {
                // The clear runs before the query, so with only-unexported set the cleared clients
                // qualify again in this same run.
                if (tnClearExportedcl == 1)
                    ExecuteNonQuery("delete from clientucc where firmnumber = :firm and exchangecode = :ex", Param(":firm", User.FirmNumber), Param(":ex", exchange));
                // Selective client 1 applies the code range (allClients 0). Only-modified 1
                // applies the date range on the modified date (allDates 0, modifiedDate 1), while
                // the separate modified-not-null flag stays 0.
                DataTable rows = GetDataTable(Clients + " order by 1", ClientBinds(User.FirmNumber, exchange, tnOnlyUnexported, tnOnlyPAN, tnCompulsorybank, tnIgnoreInactivecl,
                    tnEntireBranch, tcBranchcode, tnSelectiveclient == 1 ? 0 : 1, tcStartClient, tcEndClient, 0, tnonlyModified == 1 ? 0 : 1, 1, tdStartdate, tdEnddate));
                if (rows.Rows.Count == 0)
                    continue;
                // The composed name goes through SafeFileName with UCC.txt as its second argument;
                // exchange X and batch 7 give UCC_X_7.txt. The file holds the eight listed columns
                // in this order, pipe-separated.
                files.Add(WriteExportFile(SafeFileName("UCC_" + exchange + "_" + tnBatchnumber + ".txt", "UCC.txt"), rows.DefaultView.ToTable(false,
                    "clientcode", "clientname", "pan", "category", "email", "mobileno", "bankcode", "bankaccount"), "|", false));
                // Clients are marked EXPORTED only after their file is written, with one upsert
                // per client.
                foreach (DataRow row in rows.Rows)
                    ExecuteNonQuery(@"insert into clientucc (firmnumber, clientcode, exchangecode, ucccode, status) values (:firm, :cl, :ex, :cl, 'EXPORTED')
 on conflict (firmnumber, clientcode, exchangecode) do update set status = excluded.status", Param(":firm", User.FirmNumber), Param(":cl", row["clientcode"]), Param(":ex", exchange));
            }
            return files;
        }

        /// <summary>The KRA (tlKra) and FATCA (tlFatca) files of the firms' clients by the filters, named tcxmlfilename_KRA/_FATCA_firm.txt in lcOutFile;
        /// only unexported picks clients without a KRA status.</summary>
        public clsZipFile CreateKraUccfile(List<GetFirmMaster> lstFirm, string tcxmlfilename, string tcExportType, int tnClientSelection, int tnOnlyUnexported,
            int tnEntireBranch, string tcBranchcode, string tcStartClient, string tcEndClient, int tnIgnoreInactivecl, int tnonlyModified, bool tlKra, bool tlFatca,
            string tcClientCategory, out List<string> lcOutFile)
        {
            lcOutFile = new List<string>();
            DataTable all = null;
            foreach (GetFirmMaster firm in lstFirm)
            {
                // No exchange, PAN, bank or UCC filters and all dates. The two appended binds
                // serve the category and KRA conditions added to the next query.
                var binds = ClientBinds(firm.FirmNumber, "", 0, 0, 0, tnIgnoreInactivecl, tnEntireBranch, tcBranchcode, tnClientSelection == 1 ? 0 : 1, tcStartClient, tcEndClient,
                    tnonlyModified, 1, 0, DateTime.Today, DateTime.Today).Concat(new[] { Param(":cat", tcClientCategory ?? ""), Param(":kunexp", tnOnlyUnexported) }).ToArray();
                // Category compares as text, so '' keeps every category. kunexp 1 keeps clients
                // whose KRA status is null, which through the left join includes clients with no
                // clientkra row.
                DataTable rows = GetDataTable(Clients + " and (:cat = '' or cast(c.category as varchar) = :cat) and (:kunexp = 0 or k.krastatus is null) order by 1", binds);
                string name = SafeFileName(tcxmlfilename, "KRA");
                if (tlKra && rows.Rows.Count > 0)
                    lcOutFile.Add(WriteExportFile(name + "_KRA_" + firm.FirmNumber + ".txt", rows.DefaultView.ToTable(false, "clientcode", "clientname", "pan", "krastatus"), "|", false).ZipName);
                if (tlFatca && rows.Rows.Count > 0)
                    lcOutFile.Add(WriteExportFile(name + "_FATCA_" + firm.FirmNumber + ".txt", rows.DefaultView.ToTable(false, "clientcode", "clientname", "pan", "taxcountry"), "|", false).ZipName);
                // Later firms' rows merge into the first firm's table; an empty lstFirm returns
                // null.
                if (all == null) all = rows; else all.Merge(rows);
            }
            return all == null ? null : ToZipFile(all);
        }

        /// <summary>Writes Lanrorex_yyyyMMdd.txt of the date's demat transactions of the CDSL DP's firm (tnCDSLFirm) and the NSDL DP's (tnNSDLfirm); its name.</summary>
        public string LanrorexInterface(DateTime tdTransactiondate, Int32 tnCDSLFirm, Int32 tnNSDLfirm)
        {
            // The firm number, stripped of leading zeros, must equal the DP firm chosen by the
            // row's depository, so '007' matches tnCDSLFirm 7 on CDSL rows. Other depositories get
            // a null case and match nothing.
            DataTable rows = GetDataTable(@"select d.depository, d.dpid, d.beneficiaryid, d.clientcode, s.isin, d.scripcode, d.trantype, d.quantity, d.transdate from dematinout d
 left join scripmaster s on s.scripcode = d.scripcode where d.transdate = :d and ltrim(d.firmnumber, '0') = cast(case d.depository when 'CDSL' then :cdsl when 'NSDL' then :nsdl end as text)
 order by 1, 4, 6", Param(":d", tdTransactiondate.Date), Param(":cdsl", tnCDSLFirm), Param(":nsdl", tnNSDLfirm));
            // Every selected column is written pipe-separated, the name carries the date as
            // yyyyMMdd, and only the zip name is returned.
            return WriteExportFile("Lanrorex_" + tdTransactiondate.ToString("yyyyMMdd") + ".txt", rows, "|", false).ZipName;
        }
}
}
