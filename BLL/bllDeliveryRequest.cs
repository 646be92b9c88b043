/*
 * Keeps delivery requests per firm and serves the lookups the request screen needs: branches,
 * clients by code or name, DP accounts, and existing requests by client or PAN.
 * InsertUpdateDeliveryRequest chooses insert or update from RequestId and reports the outcome from
 * the returned id. getClient also gives the client's last trade date as DD/MM/YYYY. All queries
 * share the firm parameter built from the user.
 */
using System;
using System.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllDeliveryRequest : bllBase
    {
        public bllDeliveryRequest(modUser user) : base(user)
        {
        }

        /// <summary>
        /// A new parameter is created on each read, so each query gets its own instance.
        /// </summary>
        OracleParameter Firm { get { return Param(":firm", User.FirmNumber); } }

        /// <summary>deliveryParameter: the signed request.</summary>
        public string InsertUpdateDeliveryRequest(byte[] deliveryParameter, DeliveryRequestEntity deliveryRequest)
        {
            DeliveryRequestEntity r = deliveryRequest;
            // A RequestId above 0 updates that request of the firm; 0 or less inserts a new one.
            // coalesce keeps the stored document when deliveryParameter is null. :id is bound on
            // insert too, and the insert statement never uses it.
            object id = ExecuteScalar(r.RequestId > 0
                ? @"update deliveryrequest set clientcode = :client, dpid = :dp, beneficiaryid = :ben, scripcode = :scrip, quantity = :qty, requestdate = :d, referenceno = :ref,
 document = coalesce(:doc, document) where firmnumber = :firm and requestid = :id returning requestid"
                : @"insert into deliveryrequest (firmnumber, clientcode, dpid, beneficiaryid, scripcode, quantity, requestdate, referenceno, document)
 values (:firm, :client, :dp, :ben, :scrip, :qty, :d, :ref, :doc) returning requestid",
                Firm, Param(":client", r.ClientCode), Param(":dp", r.DpId), Param(":ben", r.BeneficiaryId), Param(":scrip", r.ScripCode), Param(":qty", r.Quantity),
                Param(":d", r.RequestDate.Date), Param(":ref", r.ReferenceNo), Param(":doc", deliveryParameter), Param(":id", r.RequestId));
            // id is null only when the update matched no row. RequestId 0 with a new id 57 gives
            // "Delivery request 57 added"; RequestId 12 with no such row gives "Delivery request
            // 12 not found".
            return "Delivery request " + (id ?? r.RequestId) + (id == null ? " not found" : r.RequestId > 0 ? " changed" : " added");
        }

        public clsZipFile getBranchList()
        {
            return ToZipFile(GetDataTable("select branchcode, branchname from branchmaster where firmnumber = :firm order by 1", Firm));
        }

        /// <summary>TransDateCheck: the client's last trade date, which a request may not precede.</summary>
        public clsZipFile getClient(string ClientCode, string BranchCode, string OptionCalled, out string ClientExistMessage, out string TransDateCheck)
        {
            // The subquery gives the latest trade date of the client in DD/MM/YYYY, null when the
            // client has no trades. An empty branch matches any branch.
            DataTable client = GetDataTable(@"select clientcode, clientname, pan, branchcode, (select to_char(max(tradedate), 'DD/MM/YYYY') from trades t where t.firmnumber = c.firmnumber
 and t.clientcode = c.clientcode) as lasttradedate from clientmaster c where firmnumber = :firm and clientcode = :client and (:br = '' or branchcode = :br)",
                Firm, Param(":client", ClientCode ?? ""), Param(":br", BranchCode ?? ""));
            // The message is empty when the client exists. Otherwise it names the branch when one
            // was given, e.g. "Client C1 does not exist in branch B2".
            ClientExistMessage = client.Rows.Count == 0 ? "Client " + ClientCode + " does not exist" + (string.IsNullOrEmpty(BranchCode) ? "" : " in branch " + BranchCode) : "";
            // Convert.ToString turns a null trade date (DBNull) into "", as does a missing client.
            TransDateCheck = client.Rows.Count == 0 ? "" : Convert.ToString(client.Rows[0]["lasttradedate"]);
            return ToZipFile(client);
        }

        public clsZipFile getClientList(string ClientName, string BranchCode)
        {
            // ilike makes the name search a case-insensitive substring match; an empty name lists
            // every client of the branch filter.
            return ToZipFile(GetDataTable("select clientcode, clientname, pan, branchcode from clientmaster where firmnumber = :firm and clientname ilike '%' || :name || '%' and (:br = '' or branchcode = :br) order by 2",
                Firm, Param(":name", ClientName ?? ""), Param(":br", BranchCode ?? "")));
        }

        public clsZipFile getDPCodes(string ClientCode)
        {
            // The default account comes first, then the rest by DP id.
            return ToZipFile(GetDataTable("select dpid, beneficiaryid, isdefault from clientdpaccount where firmnumber = :firm and clientcode = :client order by isdefault desc, 1",
                Firm, Param(":client", ClientCode)));
        }

        /// <summary>With no client code, the PAN's.</summary>
        public clsZipFile getDeliveryRequest(string ClientCode, DateTime transactiondate, string PanNumber, int tnEntirerefno, string tcReferencenumber)
        {
            // An empty client code switches the filter to the PAN. tnEntirerefno 1 returns every
            // request of the date; any other value keeps only the given reference number.
            return ToZipFile(GetDataTable(@"select requestid, clientcode, clientname, pan, dpid, beneficiaryid, scripcode, quantity, requestdate, referenceno
 from deliveryrequest join clientmaster using (firmnumber, clientcode) where firmnumber = :firm and requestdate = :d
 and (case when :client = '' then pan = :pan else clientcode = :client end) and (:whole = 1 or referenceno = :ref) order by 1",
                Firm, Param(":client", ClientCode ?? ""), Param(":d", transactiondate.Date), Param(":pan", PanNumber ?? ""), Param(":whole", tnEntirerefno), Param(":ref", tcReferencenumber ?? "")));
        }
    }
}
