/*
 * Reads and updates re-KYC requests. The public getters pick a column list and optional filters,
 * and the private Request and Documents add the request or client binds, limit results to the
 * firm, and return the table zipped. SaveREkycDetails records an approve or reject decision
 * together with the acting user and the time.
 */
using System;
using System.Collections.Generic;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Clients' re-KYC requests (rekycrequest) and their documents (rekycdocument).</summary>
    public class BllREkyc : bllBase
    {
        public BllREkyc(modUser user) : base(user)
        {
        }

        /// <summary>Approves (status starting with A) or rejects the request, with the reason given.</summary>
        public string SaveREkycDetails(string icapproverejectStatus, REkycSC _EkycSC, string icreqrejectionreason)
        {
            // A null status counts as a rejection. Any status starting with A or a approves.
            bool approve = (icapproverejectStatus ?? "").StartsWith("A", StringComparison.OrdinalIgnoreCase);
            // On approval the rejection reason is stored as null. A request number belonging to
            // another firm updates nothing.
            int saved = ExecuteNonQuery("update rekycrequest set requeststatus = :st, rejectionreason = :reason, actionby = :usr, actiondate = now() where requestno = :no and firmnumber = :firm",
                Param(":st", approve ? "A" : "R"), Param(":reason", approve ? null : icreqrejectionreason), Param(":usr", User?.UserName), Param(":no", _EkycSC.RequestNo), Param(":firm", User?.FirmNumber));
            // Zero rows means no request with that number exists for this firm.
            return saved == 0 ? "No re-KYC request " + _EkycSC.RequestNo : "Re-KYC request " + _EkycSC.RequestNo + (approve ? " approved" : " rejected");
        }

        /// <summary>The request's address, when its address type is optiontype (any, when that is empty).</summary>
        public clsZipFile getEkycAddressDetails(REkycSC _EkycSC, string optiontype)
        {
            // A null option binds as empty, so the filter then passes every address type.
            return Request("addresstype, address, city, pincode", _EkycSC, " and (:opt = '' or addresstype = :opt)", Param(":opt", optiontype ?? ""));
        }

        public clsZipFile getEkycBankandDematDetails(REkycSC _EkycSC)
        {
            return Request("bankcode, accountno, ifsccode, dpid, beneficiaryid", _EkycSC, "");
        }

        public clsZipFile getMobileEmailDetails(REkycSC _EkycSC)
        {
            return Request("mobile, email", _EkycSC, "");
        }

        clsZipFile Request(string columns, REkycSC request, string filter, params OracleParameter[] more)
        {
            // The extra binds go ahead of :no and :firm, so filter text may use only binds
            // supplied in more plus these two.
            var binds = new List<OracleParameter>(more) { Param(":no", request.RequestNo), Param(":firm", User?.FirmNumber) };
            // Columns and filter are joined into the SQL text, and the shown callers pass only
            // fixed fragments. All values travel as binds.
            return ToZipFile(GetDataTable("select requestno, clientcode, " + columns + " from rekycrequest where requestno = :no and firmnumber = :firm" + filter, binds.ToArray()));
        }

        /// <summary>The client's re-KYC documents: of request EkycDocNo (all when 0) and type DocType (all when empty).</summary>
        public clsZipFile getEkycDocDetails(string Clientcode, int EkycDocNo, string DocType)
        {
            return Documents("d.requestno, d.docno, d.doctype, d.filename", Clientcode, EkycDocNo, DocType);
        }

        /// <summary>As getEkycDocDetails, with each document's content.</summary>
        public clsZipFile getEkycpdfDocDetails(string Clientcode, int EkycDocNo, string DocType)
        {
            return Documents("d.requestno, d.docno, d.doctype, d.filename, d.content", Clientcode, EkycDocNo, DocType);
        }

        clsZipFile Documents(string columns, string clientCode, int requestNo, string docType)
        {
            // A request number of 0 and an empty type act as wildcards. Documents are reached
            // through their request, so client and firm are checked on the request row.
            return ToZipFile(GetDataTable("select " + columns + " from rekycdocument d join rekycrequest r using (requestno) where r.clientcode = :code and r.firmnumber = :firm " +
                "and (:no = 0 or d.requestno = :no) and (:type = '' or d.doctype = :type) order by d.requestno, d.docno",
                Param(":code", clientCode), Param(":no", requestNo), Param(":type", docType ?? ""), Param(":firm", User?.FirmNumber)));
        }

        /// <summary>The firm's requests, of the dates (all when tcEntireDate), type, client and statuses given (empty: any).</summary>
        public clsZipFile getEkycMainDetails(bool tcEntireDate, DateTime dtStart, DateTime dtEnd, string FirmNumber, string tcReqType, string tcClientCode, string crequeststatus, string cesignedstatus)
        {
            // Only a null firm argument falls back to the user's firm, not an empty one. When
            // tcEntireDate is true, the date bounds are ignored.
            return ToZipFile(GetDataTable("select r.*, c.clientname from rekycrequest r left join clientmaster c using (firmnumber, clientcode) where r.firmnumber = :firm " +
                "and (:all or r.requestdate between :dfrom and :dto) and (:type = '' or requesttype = :type) and (:code = '' or r.clientcode = :code) " +
                "and (:st = '' or requeststatus = :st) and (:es = '' or esignedstatus = :es) order by r.requestno",
                Param(":firm", FirmNumber ?? User?.FirmNumber), Param(":all", tcEntireDate), Param(":dfrom", dtStart.Date), Param(":dto", dtEnd.Date),
                Param(":type", tcReqType ?? ""), Param(":code", tcClientCode ?? ""), Param(":st", crequeststatus ?? ""), Param(":es", cesignedstatus ?? "")));
        }
    }
}
