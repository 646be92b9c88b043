using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>
    /// Clients' payment requests (paymentrequest; status P pending, I in process, A processed). A request XML string is a root
    /// element with one child a request, whose elements requestid, clientcode, productcode, amount and remarks give its values.
    /// </summary>
    public class bllPaymentDetail : bllBase
    {
        public bllPaymentDetail(modUser user) : base(user)
        {
        }

        /// <summary>The firm's requests, with the client's name and PAN, that the condition on r (request) and c (client) selects.</summary>
        internal DataTable Requests(string where, params OracleParameter[] binds)
        {
            return GetDataTable("select r.requestid, r.clientcode, c.clientname, c.pan, r.productcode, r.amount, r.remarks, r.requestdate, r.status, r.requestedby, r.batchno " +
                "from paymentrequest r left join clientmaster c on c.firmnumber = r.firmnumber and c.clientcode = r.clientcode where r.firmnumber = :firm and " + where + " order by r.requestid",
                binds.Concat(new[] { Param(":firm", User?.FirmNumber) }).ToArray());
        }

        /// <summary>Adds, changes (amount, remarks) or deletes the requests of the XML string, as UserAction asks; added ones get the batch.</summary>
        internal string Save(string xml, string entryDoneAt, string requestedBy, string userAction, string option, int? batch)
        {
            char action = UserActionOf(userAction);
            string sql = action == 'A' ? "insert into paymentrequest (firmnumber, financialyear, clientcode, productcode, amount, remarks, entrydoneat, requestedby, optioncalled, batchno) " +
                    "values (:firm, :finyear, :client, :product, :amount, :remarks, :entrydoneat, :requestedby, :optioncalled, :batch)"
                : action == 'E' ? "update paymentrequest set amount = :amount, remarks = :remarks, requestedby = :requestedby where requestid = :id and firmnumber = :firm and status = 'P'"
                : action == 'D' ? "delete from paymentrequest where requestid = :id and firmnumber = :firm and status = 'P'" : null;
            if (sql == null)
                return "Payment request: unknown action " + userAction;
            int rows = XElement.Parse(xml).Elements().Sum(r => ExecuteNonQuery(sql, Param(":firm", User?.FirmNumber), Param(":finyear", User?.FinancialYear),
                Param(":id", (int?)r.Element("requestid")), Param(":client", ((string)r.Element("clientcode") ?? "").Trim()), Param(":product", (int?)r.Element("productcode") ?? 0),
                Param(":amount", (decimal?)r.Element("amount") ?? 0), Param(":remarks", (string)r.Element("remarks")), Param(":entrydoneat", entryDoneAt),
                Param(":requestedby", requestedBy), Param(":optioncalled", option), Param(":batch", batch)));
            return Outcome(rows + " payment request(s)", action, rows);
        }

        /// <summary>The client's PAN in the debarred entities (ReplyMessage true), with the order, while its debarment lasts.</summary>
        public clsZipFile GetClientDebarred(string tcClientcode, out bool ReplyMessage)
        {
            DataTable debarred = GetDataTable("select c.clientcode, c.clientname, d.pan, d.entityname, d.orderno, d.orderdate, d.debarreduntil from clientmaster c " +
                "join debarredentity d on d.firmnumber = c.firmnumber and d.pan = c.pan where c.firmnumber = :firm and c.clientcode = :client " +
                "and (d.debarreduntil is null or d.debarreduntil >= current_date)", Param(":firm", User?.FirmNumber), Param(":client", tcClientcode ?? ""));
            ReplyMessage = debarred.Rows.Count > 0;
            return ToZipFile(debarred);
        }

        /// <summary>Requests by client, PAN and status (each empty for all).</summary>
        public clsZipFile GetPaymentrelease(string tcClientcode, string tcPannumber, string tcFormStatus)
        {
            return ToZipFile(Requests("(:client = '' or r.clientcode = :client) and (:pan = '' or c.pan = :pan) and (:status = '' or r.status = :status)",
                Param(":client", tcClientcode ?? ""), Param(":pan", tcPannumber ?? ""), Param(":status", tcFormStatus ?? "")));
        }

        public string PaymentReq_Save(string _XmlDocument, string tcEntryDoneAt, string tcRequestedBy, string UserAction, string OptionCalled)
        {
            return Save(_XmlDocument, tcEntryDoneAt, tcRequestedBy, UserAction, OptionCalled, null);
        }

        public string SavePendingtoInProcess()
        {
            int moved = ExecuteNonQuery("update paymentrequest set status = 'I' where firmnumber = :firm and status = 'P'", Param(":firm", User?.FirmNumber));
            return moved + " payment request(s) moved to in process";
        }

        /// <summary>Applies the changes of an uploaded file, one line a request: "requestid|amount|status" (an empty value keeps the old); returns the requests changed.</summary>
        public clsZipFile UpdateChangePay(string cFileName)
        {
            var ids = ReadUpload(cFileName).Where(f => ExecuteNonQuery("update paymentrequest set amount = coalesce(:amount, amount), status = coalesce(:status, status), " +
                "processdate = case when :status = 'A' then now() else processdate end where requestid = :id and firmnumber = :firm",
                Param(":id", int.Parse(f[0])), Param(":firm", User?.FirmNumber), Param(":amount", f.Length > 1 && f[1].Trim() != "" ? decimal.Parse(f[1], CultureInfo.InvariantCulture) : (decimal?)null),
                Param(":status", f.Length > 2 && f[2].Trim() != "" ? f[2].Trim() : null)) > 0).Select(f => f[0].Trim());
            return ToZipFile(Requests("r.requestid::text = any(string_to_array(:ids, ','))", Param(":ids", string.Join(",", ids))));
        }

        /// <summary>The client's requests, with its default bank account.</summary>
        public clsZipFile UpdateQuery(string tcClientCode)
        {
            return ToZipFile(GetDataTable("select r.requestid, r.clientcode, c.clientname, c.pan, c.bankcode, c.bankaccount, r.amount, r.remarks, r.requestdate, r.status " +
                "from paymentrequest r join clientmaster c on c.firmnumber = r.firmnumber and c.clientcode = r.clientcode where r.firmnumber = :firm and r.clientcode = :client order by r.requestid",
                Param(":firm", User?.FirmNumber), Param(":client", tcClientCode ?? "")));
        }

        /// <summary>Requests made from FrmDate to ToDate in PendingStatus (empty for all), of the branches listed in tcMainString (comma-separated, empty
        /// for all), of the client (empty for all) and, unless tnEntirerefno is 1, of the reference number; also written to ExcelName.</summary>
        public clsZipFile getGridData(DateTime FrmDate, DateTime ToDate, string PendingStatus, string tcMainString, string ExcelName, int tnEntirerefno, string tcReferencenumber, string tcClientcode)
        {
            DataTable rows = Requests("r.requestdate >= :fromdate and r.requestdate < :todate + interval '1 day' and (:status = '' or r.status = :status) " +
                "and (:branches = '' or c.branchcode = any(string_to_array(:branches, ','))) and (:client = '' or r.clientcode = :client) and (:allrefs = 1 or r.requestid::text = :ref)",
                Param(":fromdate", FrmDate.Date), Param(":todate", ToDate.Date), Param(":status", PendingStatus ?? ""), Param(":branches", tcMainString ?? ""),
                Param(":client", tcClientcode ?? ""), Param(":allrefs", tnEntirerefno), Param(":ref", (tcReferencenumber ?? "").Trim()));
            clsZipFile result = ToZipFile(rows);
            WriteReportFile(rows, ExcelName, "PaymentRequests.csv", null);
            return result;
        }

        /// <summary>Net mutual fund units (ISIN INF...) in demat rows of clients with no default bank account registered.</summary>
        public clsZipFile getMutFundNotRegister()
        {
            return ToZipFile(GetDataTable("select d.clientcode, c.clientname, d.scripcode, s.scripname, s.isin, sum(case when d.trantype = 'I' then d.quantity else -d.quantity end) as quantity " +
                "from dematinout d join scripmaster s on s.scripcode = d.scripcode join clientmaster c on c.firmnumber = d.firmnumber and c.clientcode = d.clientcode " +
                "where d.firmnumber = :firm and s.isin like 'INF%' and not exists (select 1 from clientbankaccount a where a.firmnumber = d.firmnumber and a.clientcode = d.clientcode and a.isdefault) " +
                "group by 1, 2, 3, 4, 5 having sum(case when d.trantype = 'I' then d.quantity else -d.quantity end) <> 0 order by 1, 3", Param(":firm", User?.FirmNumber)));
        }
    }
}
