/*
 * Lists, imports and bulk-updates the firm's receipt requests. Listing goes through Requests,
 * where each empty filter matches everything. Uploaded line files drive two methods: Update sets
 * one column per line, keyed by request id or reference number, and gathers the rows the database
 * returns; SetReceiptRequest inserts new requests, each with an optional image read from the
 * download folder. Every statement binds the user's firm.
 */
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
    public class bllReceiptRequest : bllBase
    {
        public bllReceiptRequest(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Shared by the listing and by Update's returning clause, so both give the same columns;
        /// in Requests, order by 3, 1 means requestdate then requestid.
        /// </summary>
        const string Cols = "requestid, clientcode, requestdate, amount, bankcode, accountno, chequeno, referenceno, remarks, status, deliverystatus, modifiedby";

        OracleParameter Firm { get { return Param(":firm", User.FirmNumber); } }

        /// <summary>
        /// An empty status, client list or reference drops that filter; clients is a comma list
        /// matched against clientcode. Dates are cut to the day and between includes both ends. A
        /// limit of 0 becomes null through nullif, which means no limit; a limit of 50 keeps the
        /// first 50 rows by date, then by id.
        /// </summary>
        DataTable Requests(DateTime from, DateTime to, string status, string clients, string refNo, int limit = 0)
        {
            return GetDataTable("select " + Cols + @" from receiptrequest where firmnumber = :firm and requestdate between :d1 and :d2 and (:st = '' or status = :st)
 and (:clients = '' or clientcode = any(string_to_array(:clients, ','))) and (:ref = '' or referenceno = :ref) order by 3, 1 limit nullif(:lim, 0)",
                Firm, Param(":d1", from.Date), Param(":d2", to.Date), Param(":st", status ?? ""), Param(":clients", clients ?? ""),
                Param(":ref", refNo ?? ""), Param(":lim", limit));
        }

        /// <summary>Lines key|value set column of the key's request (in from..to if given).</summary>
        DataTable Update(string fileName, string column, string key, DateTime? from = null, DateTime? to = null)
        {
            var changed = new DataTable();
            // Field 0 is the key, compared as text so numeric ids match, and field 1 is the new
            // value; a line with a single field throws. Without dates :d1 is null, so the date
            // test passes.
            foreach (string[] line in ReadUpload(fileName))
                changed.Merge(GetDataTable("update receiptrequest set " + column + " = :v, modifiedby = :usr, modifieddate = now() where firmnumber = :firm and " + key +
                    "::text = :k and (:d1::date is null or requestdate between :d1 and :d2) returning " + Cols,
                    Firm, Param(":v", line[1].Trim()), Param(":usr", User.UserName), Param(":k", line[0].Trim()), Param(":d1", from?.Date), Param(":d2", to?.Date)));
            // Holds the merged returning rows, so only the requests actually updated come back; a
            // key that matches nothing adds no row.
            return changed;
        }

        public void BulkEditSave(string tcXmlFile, DateTime FrmDate, DateTime ToDate, int nUniqAspID)
        {
            // Sets status by request id, only for requests dated within FrmDate..ToDate.
            Update(tcXmlFile, "status", "requestid", FrmDate, ToDate);
        }

        /// <summary>Only _RecReq's requests when it has any.</summary>
        public void BulkUpdate(string StatusCond, string StatusUpdate, DateTime FrmDate, DateTime ToDate, int nUniqAspID, List<ReceiptRequestEntity> _RecReq)
        {
            // Only requests whose status equals StatusCond change; a null StatusCond becomes ''
            // and matches only empty statuses. A null or empty _RecReq joins to '', so the whole
            // date range qualifies; ids 7 and 9 give '7,9', and only those two can change.
            ExecuteNonQuery(@"update receiptrequest set status = :new, modifiedby = :usr, modifieddate = now() where firmnumber = :firm and status = :old
 and requestdate between :d1 and :d2 and (:ids = '' or requestid::text = any(string_to_array(:ids, ',')))",
                Firm, Param(":new", StatusUpdate), Param(":usr", User.UserName), Param(":old", StatusCond ?? ""), Param(":d1", FrmDate.Date), Param(":d2", ToDate.Date),
                Param(":ids", string.Join(",", (_RecReq ?? new List<ReceiptRequestEntity>()).Select(r => r.RequestId))));
        }

        public clsZipFile ChangeDeliveryStatus(string FileName)
        {
            return ToZipFile(Update(FileName, "deliverystatus", "requestid"));
        }

        public clsZipFile GetBankAccount(string ClientCode, out string ClientName, out string PanNo, out string Branchcode)
        {
            // The client fields come from the first matching row and are all null when the client
            // is unknown; the bank account query still runs and then returns no rows.
            DataRow c = GetDataTable("select clientname, pan, branchcode from clientmaster where firmnumber = :firm and clientcode = :client", Firm, Param(":client", ClientCode)).Select().FirstOrDefault();
            ClientName = c?[0] as string;
            PanNo = c?[1] as string;
            Branchcode = c?[2] as string;
            return ToZipFile(GetDataTable("select bankcode, accountno, ifsccode, accounttype, isdefault from clientbankaccount where firmnumber = :firm and clientcode = :client order by isdefault desc, accountno",
                Firm, Param(":client", ClientCode)));
        }

        public clsZipFile GetClientReceiptRequestDetails(string ClientCode, int token)
        {
            // A token of 0 lists all the client's requests, and any other value picks that one
            // request; hasimage tells whether an image exists without sending it, which is
            // getImage's job.
            return ToZipFile(GetDataTable("select " + Cols + @", image is not null as hasimage from receiptrequest where firmnumber = :firm and clientcode = :client and (:id = 0 or requestid = :id) order by requestid", Firm, Param(":client", ClientCode), Param(":id", token)));
        }

        public clsZipFile GetReceiptRequest(DateTime fromdate, DateTime todate, string tcReceiptstatus, string OptionType, string NoofRec, string tcMainString, string ExcelFileName, int tnEntirerefno, string tcReferencenumber, int nUniqAspID)
        {
            // An empty or non-numeric NoofRec leaves limit at 0, which Requests treats as no
            // limit.
            int.TryParse(NoofRec, out int limit);
            // tnEntirerefno 1 drops the reference filter; tcMainString serves as the comma client
            // list.
            DataTable rows = Requests(fromdate, todate, tcReceiptstatus, tcMainString, tnEntirerefno == 1 ? "" : tcReferencenumber, limit);
            return string.IsNullOrWhiteSpace(ExcelFileName) ? ToZipFile(rows) : WriteReportFile(rows, ExcelFileName, "ReceiptRequest.csv", null);
        }

        public clsZipFile GetReceiptRequestInitialData(DateTime From, DateTime To, string tcReceiptstatus, string tcFilter)
        {
            return ToZipFile(Requests(From, To, tcReceiptstatus, tcFilter, ""));
        }

        public clsZipFile ImportUpdate(string FileName)
        {
            // Keyed by referenceno, so one line updates every request that shares that reference.
            return ToZipFile(Update(FileName, "status", "referenceno"));
        }

        /// <summary>Lines client|date (dd/MM/yyyy)|amount|bank|account|cheque|reference|remarks[|image file].</summary>
        public int SetReceiptRequest(string FileName)
        {
            List<string[]> lines = ReadUpload(FileName);
            // A date that is not exactly dd/MM/yyyy throws FormatException at that line. A
            // non-empty ninth field names a file in the download folder whose bytes become the
            // image; otherwise image is null.
            foreach (string[] f in lines)
                ExecuteNonQuery(@"insert into receiptrequest (firmnumber, clientcode, requestdate, amount, bankcode, accountno, chequeno, referenceno, remarks, image, modifiedby)
 values (:firm, :client, :d, :amt, :bank, :acc, :chq, :ref, :rem, :img, :usr)", Firm, Param(":client", f[0].Trim()),
                    Param(":d", DateTime.ParseExact(f[1].Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture)), Param(":amt", bllBeneficiaryDivAllocation.Num(f[2])),
                    Param(":bank", f[3]), Param(":acc", f[4]), Param(":chq", f[5]), Param(":ref", f[6]), Param(":rem", f[7]),
                    Param(":img", f.Length > 8 && f[8] != "" ? File.ReadAllBytes(getDownloadPath(SafeFileName(f[8], ""))) : null), Param(":usr", User.UserName));
            // Returns the number of lines read, not the number of rows affected.
            return lines.Count;
        }

        public clsZipFile getImage(string ClientCode, int token)
        {
            return ToZipFile(ExecuteScalar("select image from receiptrequest where firmnumber = :firm and clientcode = :client and requestid = :id",
                Firm, Param(":client", ClientCode), Param(":id", token)) as byte[]);
        }
    }
}
