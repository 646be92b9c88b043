/*
 * Builds delivery-position and beneficiary-to-pool instruction files from client, scrip and
 * quantity lines, and serves the firm's client, depository and slip-book lookups. Both export
 * paths feed their lines through Instructions, which resolves each client's demat account, each
 * scrip's ISIN and the pool's DP id in one query while keeping input order. Each caller then
 * writes the resulting table out comma-separated. The lookups return query results wrapped by
 * ToZipFile, and the slip-book update moves a book's used mark forward.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllBenificiaryToPool : bllBase
    {
        public bllBenificiaryToPool(modUser user) : base(user)
        {
        }

        /// <summary>The files of the XML file's rows (clientcode, scripcode, quantity; as DataTable.WriteXml writes them): one per format asked, CDSL when none.</summary>
        public List<clsZipFile> ExportDeliveryPosition(string tcXmlfile, string tcDpCode, int tnSpeedeformat, int tnDirectexport, DateTime tdExecutiondate, int tnNsdledpm, string tcDepository, int tnTransnet, DateTime tdTransDate)
        {
            var data = new DataSet();
            // The file name passes through SafeFileName before the download path is built. Only
            // the first table read is used, and each of its rows is read by the clientcode,
            // scripcode and quantity column names.
            data.ReadXml(getDownloadPath(SafeFileName(tcXmlfile, "")));
            DataTable rows = Instructions(data.Tables[0].Rows.Cast<DataRow>().Select(r => new[] { Convert.ToString(r["clientcode"]), Convert.ToString(r["scripcode"]), Convert.ToString(r["quantity"]) }), tcDpCode, tdExecutiondate);
            // Each flag equal to 1 adds a format. When none is set, DefaultIfEmpty yields a single
            // file named after tcDepository, or CDSL when that is null. For example, speede 1 and
            // transnet 1 give two files, SPEEDE and TRANSNET, while all flags 0 with depository
            // NSDL give one NSDL file.
            var formats = new[] { tnSpeedeformat == 1 ? "SPEEDE" : null, tnNsdledpm == 1 ? "EDPM" : null, tnTransnet == 1 ? "TRANSNET" : null }.Where(f => f != null).DefaultIfEmpty(tcDepository ?? "CDSL");
            // All files hold the same rows and differ only in name. For example, DP D1 and format
            // EDPM give DelPos_D1_EDPM_ followed by the trans date as yyyyMMdd and .txt, with
            // DelPos.txt as SafeFileName's fallback.
            return formats.Select(f => WriteExportFile(SafeFileName("DelPos_" + tcDpCode + "_" + f + "_" + tdTransDate.ToString("yyyyMMdd") + ".txt", "DelPos.txt"), rows, ",", false)).ToList();
        }

        /// <summary>The instruction file for the uploaded list (lines client|scrip|quantity) into the pool of tcDpcode; WarningMsg names clients without a demat account.</summary>
        public clsZipFile GetBenToPoolExport(string ListFileName, string BentopoolFile, string serial, string tcCertificatesubject, string tcDpcode, int tnDirectexport, int tndatasessionid, DateTime tdExecutiondate, string tcOperation, string tcTransfercriteria, int tnEdpmversion, int tnSpeedeexport, int tnPrefixformat, string tcTransferreasoncode, string tctransfer, int tnPhysicaltransfer, int tnOfferforbuy, int tnCusaaccount, out string WarningMsg, string tcNseXmlfile, int tnEasiformat, int tnUccFormat, int tnBlockwithearlypayin)
        {
            // The upload lines go through Instructions, so lines with fewer than three fields are
            // dropped before numbering.
            DataTable rows = Instructions(ReadUpload(ListFileName), tcDpcode, tdExecutiondate);
            rows.Columns.Add("serialno", typeof(long));
            long next;
            // Serial numbers start at serial, or at 1 when it is not a whole number, and rise by
            // one per row in input order. For example, serial 100 with three rows gives 100, 101
            // and 102.
            if (!long.TryParse(serial, out next))
                next = 1;
            foreach (DataRow row in rows.Rows)
                row["serialno"] = next++;
            // A client whose lateral join found no clientdpaccount row has a null beneficiaryid.
            // Such codes are joined with commas, and a client listed twice is named twice. With
            // none, the message stays empty.
            WarningMsg = string.Join(", ", rows.Select("beneficiaryid is null").Select(r => Convert.ToString(r["clientcode"])));
            if (WarningMsg != "")
                WarningMsg = "No demat account: " + WarningMsg;
            // When no line survives, no file is written and null is returned, but the warning is
            // still set.
            return rows.Rows.Count == 0 ? null : WriteExportFile(SafeFileName(BentopoolFile, "BenToPool.txt"), rows, ",", false);
        }

        /// <summary>
        /// The three fields of each line travel as three '|'-joined arrays that unnest back into
        /// rows with their position (ordinality), so the output keeps input order. A field that
        /// itself holds '|' would shift every later value in its array.
        /// </summary>
        DataTable Instructions(IEnumerable<string[]> lines, string dpCode, DateTime executionDate)
        {
            // Lines with fewer than three fields are skipped, and fields past the third are
            // ignored.
            var list = lines.Where(l => l.Length >= 3).ToList();
            // The left joins keep a line whose client has no account or whose scrip is missing,
            // with nulls in those columns. When a client has several accounts, the default one
            // wins. The quantity is cast to numeric, so a non-numeric quantity fails the whole
            // query.
            return GetDataTable(@"select (select dpid from dpmaster where firmnumber = :firm and dpcode = :dp limit 1) as pooldpid, l.c as clientcode, a.dpid, a.beneficiaryid,
       l.s as scripcode, s.isin, cast(l.q as numeric) as quantity, cast(:exec as date) as executiondate
  from unnest(string_to_array(:c, '|'), string_to_array(:s, '|'), string_to_array(:q, '|')) with ordinality as l(c, s, q, n)
  left join lateral (select dpid, beneficiaryid from clientdpaccount where firmnumber = :firm and clientcode = l.c order by isdefault desc limit 1) a on true
  left join scripmaster s on s.scripcode = l.s order by l.n",
                Param(":firm", User.FirmNumber), Param(":dp", dpCode ?? ""), Param(":exec", executionDate.Date),
                Param(":c", string.Join("|", list.Select(l => l[0].Trim()))), Param(":s", string.Join("|", list.Select(l => l[1].Trim()))), Param(":q", string.Join("|", list.Select(l => l[2].Trim()))));
        }

        public clsZipFile GetNormalClients(string ClientCategory)
        {
            // Lists active clients without POA. A blank or null category lists every such client;
            // otherwise the category is compared as text.
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode from clientmaster where firmnumber = :firm and active and not poa and (:cat = '' or category::text = :cat) order by clientcode",
                Param(":firm", User.FirmNumber), Param(":cat", (ClientCategory ?? "").Trim())));
        }

        public string UpdateSlipBookNumberUsed(int Used, string CBooktypeCode, int BookNumber, string slipBook, string ExchCode)
        {
            // The update matches only when Used lies within the book's slip range. Because
            // greatest keeps usedupto from going back, marking an earlier slip changes nothing but
            // still counts as a matched row.
            int rows = ExecuteNonQuery("update slipbookmaster set usedupto = greatest(usedupto, :used) where firmnumber = :firm and booktype = :bt and bookno = :bk and :used between slipfrom and slipto",
                Param(":used", Used), Param(":firm", User.FirmNumber), Param(":bt", CBooktypeCode ?? ""), Param(":bk", BookNumber.ToString()));
            // Zero rows means no book of that type and number covers the slip, and the message
            // says so instead of failing.
            return rows == 0 ? "Slip " + Used + " is not in book " + BookNumber : "Slip " + Used + " of book " + BookNumber + " marked used";
        }

        public clsZipFile getDepositorName()
        {
            // Lists the firm's depository participants (kind 'D'); getDepositoryForDelPos returns
            // this same list.
            return ToZipFile(GetDataTable("select dpcode, dpname, depository, dpid from dpmaster where firmnumber = :firm and kind = 'D' order by dpcode", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getDepositoryForDelPos()
        {
            return getDepositorName();
        }
    }
}
