using System.Xml;
using System.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>
    /// Payment requests uploaded as text files into the download folder, one line a request:
    /// "clientcode|amount|remarks" to save, or the request number first ("requestid|...") to process or delete.
    /// </summary>
    public class bllPaymentRequest : bllBase
    {
        public bllPaymentRequest(modUser user) : base(user)
        {
        }

        /// <summary>Saves the uploaded requests: a pending request of the same client and product is changed, any other is added.</summary>
        public string setPaymentRequestModi(string lcuploadFileName, int ProductCode, string tcEntryDoneAt, string OptionCalled)
        {
            int added = 0, changed = 0;
            foreach (string[] field in ReadUpload(lcuploadFileName))
            {
                Func<Oracle.ManagedDataAccess.Client.OracleParameter[]> values = () => new[] { Param(":firm", User.FirmNumber), Param(":finyear", User.FinancialYear), Param(":client", field[0].Trim()), Param(":product", ProductCode),
                    Param(":amount", decimal.Parse(field[1], System.Globalization.CultureInfo.InvariantCulture)), Param(":remarks", field.Length > 2 ? field[2] : null),
                    Param(":entrydoneat", tcEntryDoneAt), Param(":optioncalled", OptionCalled) };
                if (ExecuteNonQuery("update paymentrequest set amount = :amount, remarks = :remarks, entrydoneat = :entrydoneat, optioncalled = :optioncalled, requestdate = now() " +
                    "where firmnumber = :firm and financialyear = :finyear and clientcode = :client and productcode = :product and status = 'P'", values()) > 0)
                    changed++;
                else
                    added += ExecuteNonQuery("insert into paymentrequest (firmnumber, financialyear, clientcode, productcode, amount, remarks, entrydoneat, optioncalled) " +
                        "values (:firm, :finyear, :client, :product, :amount, :remarks, :entrydoneat, :optioncalled)", values());
            }
            return string.Format("{0} payment request(s) added, {1} changed", added, changed);
        }

        /// <summary>Marks the uploaded pending requests processed.</summary>
        public string Payupdate(string lcuploadFileName)
        {
            int processed = 0;
            foreach (string[] field in ReadUpload(lcuploadFileName))
                processed += ExecuteNonQuery("update paymentrequest set status = 'A', processdate = now() where requestid = :id and firmnumber = :firm and status = 'P'",
                    Param(":id", int.Parse(field[0])), Param(":firm", User.FirmNumber));
            return processed + " payment request(s) processed";
        }

        /// <summary>Deletes the listed requests of the firm: processed ones when Processreq is set, else pending ones.</summary>
        public string deletepayreq(string lcXmlFileName, string tcFirm, bool Processreq, String tcOptname)
        {
            int deleted = 0;
            foreach (string[] field in ReadUpload(lcXmlFileName))
                deleted += ExecuteNonQuery("delete from paymentrequest where requestid = :id and firmnumber = :firm and status = :status",
                    Param(":id", int.Parse(field[0])), Param(":firm", tcFirm), Param(":status", Processreq ? "A" : "P"));
            return deleted + " payment request(s) deleted";
        }

        /// <summary>The client's payable amount as XML (PaymentRequest: clientcode, clientname, ledgerbalance, margin, amount): its credit balance,
        /// with today's vouchers when tnIntraday is 1, plus its latest margin deposit when IncludeMarginAc is 1.</summary>
        public XmlDocument LD_Britevan_PayReq_API(string tcClientCode, int tnIntraday, int IncludeMarginAc)
        {
            DataTable rows = GetDataTable(@"select clientcode, clientname, ledgerbalance, margin, ledgerbalance + margin amount from (select c.clientcode, c.clientname,
 coalesce((select -sum(amount) from ledger l where l.firmnumber = c.firmnumber and l.clientcode = c.clientcode and (l.voucherdate < current_date or :intra = 1)), 0) ledgerbalance,
 case when :margin = 1 then coalesce((select marginamount from clientmargin m where m.firmnumber = c.firmnumber and m.clientcode = c.clientcode order by margindate desc limit 1), 0) else 0 end margin
 from clientmaster c where c.firmnumber = :firm and c.clientcode = :client) r", Param(":intra", tnIntraday == 1 ? 1 : 0), Param(":margin", IncludeMarginAc == 1 ? 1 : 0),
                Param(":firm", User.FirmNumber), Param(":client", tcClientCode));
            rows.TableName = "PaymentRequest";
            var doc = new XmlDocument();
            doc.LoadXml(new DataSet("Britevan") { Tables = { rows } }.GetXml());
            return doc;
        }

        /// <summary>Adds a pending request for each PaymentRequest element (clientcode, amount) of the document.</summary>
        public String LD_Britevan_PayReq_Save(XmlDocument _XmlDocument, int tnProductCode, String tcEntryDoneAt, String tcOptionCalled)
        {
            int added = 0;
            foreach (XmlNode request in _XmlDocument.SelectNodes("//PaymentRequest"))
                added += ExecuteNonQuery("insert into paymentrequest (firmnumber, financialyear, clientcode, productcode, amount, entrydoneat, optioncalled) " +
                    "values (:firm, :finyear, :client, :product, :amount, :entrydoneat, :optioncalled)", Param(":firm", User.FirmNumber), Param(":finyear", User.FinancialYear),
                    Param(":client", request["clientcode"].InnerText), Param(":product", tnProductCode), Param(":amount", decimal.Parse(request["amount"].InnerText, System.Globalization.CultureInfo.InvariantCulture)),
                    Param(":entrydoneat", tcEntryDoneAt), Param(":optioncalled", tcOptionCalled));
            return added + " payment request(s) added";
        }

        /// <summary>The payable clients (see Payable) of the firms, financial year, codes, categories, products and (tnBranch 1) branches listed, each
        /// comma-separated ('' for all); tnIgnoreSubBroker 1 leaves out sub-brokers' clients. p_Date is the date the balances run to.</summary>
        public clsZipFile LD_Payrequest(string tcFirmselection, string tcFinancialyear, string tcCodeSelection, string tcPaycategory, string tcProducts, string tcBranch, int tnBranch, string tcNBFC, int tnIntraday, int tnIncludeMargin, int tnIgnoreSubBroker, ref string p_Error, ref string p_Date, int tnClearBal)
        {
            try
            {
                p_Error = "";
                p_Date = DateTime.Today.AddDays(tnIntraday == 1 ? 0 : -1).ToString("dd/MM/yyyy");
                return ToZipFile(Payable(@"(:firms = '' or c.firmnumber = any(string_to_array(:firms, ','))) and (:fy = '' or l.financialyear = :fy)
 and (:codes = '' or c.clientcode = any(string_to_array(:codes, ','))) and (:cats = '' or c.category::text = any(string_to_array(:cats, ',')))
 and (:prods = '' or l.productcode::text = any(string_to_array(:prods, ','))) and (:selbr = 0 or c.branchcode = any(string_to_array(:br, ',')))
 and (:nosub = 0 or c.remissiercode is null)", tnIntraday, tnIncludeMargin, tnClearBal, false, Param(":firms", tcFirmselection ?? ""), Param(":fy", tcFinancialyear ?? ""),
                    Param(":codes", tcCodeSelection ?? ""), Param(":cats", tcPaycategory ?? ""), Param(":prods", tcProducts ?? ""), Param(":selbr", tnBranch), Param(":br", tcBranch ?? ""),
                    Param(":nosub", tnIgnoreSubBroker)));
            }
            catch (Exception error)
            {
                p_Error = error.Message;
                return null;
            }
        }

        public clsZipFile PayReqLoad()
        {
            return ToZipFile(new bllPaymentDetail(User).Requests("r.status = 'P'"));
        }

        public clsZipFile LD_SCSIPayProcessDetails()
        {
            return ToZipFile(new bllPaymentDetail(User).Requests("r.status = 'I'"));
        }

        public clsZipFile LD_Britevan_PaymentReqClientlist(string tcMainstring)
        {
            return ToZipFile(ClientPickList(0, tcMainstring, ""));
        }

        /// <summary>The client's payable row (see Payable); tnLastReqAmtToken: the amounts of its pending requests.</summary>
        public clsZipFile LD_Britevan_PaymentReq(string tcClientCode, int tnIntraday, int IncludeMarginAc, int tnClearBal, out List<double> tnLastReqAmtToken)
        {
            tnLastReqAmtToken = GetDataTable("select amount from paymentrequest where firmnumber = :firm and clientcode = :client and status = 'P' order by requestid",
                Param(":firm", User.FirmNumber), Param(":client", tcClientCode ?? "")).Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r[0])).ToList();
            return ToZipFile(Payable("c.firmnumber = :firm and c.clientcode = :client", tnIntraday, IncludeMarginAc, tnClearBal, true, Param(":firm", User.FirmNumber), Param(":client", tcClientCode ?? "")));
        }

        /// <summary>Clients (c) the condition selects with their credit balance of the ledger rows (l) it keeps: before today unless intraday is 1,
        /// uncleared cheques left out when clear is 1; plus the latest margin when margin is 1; amount is their sum; only those with one above 0 unless all.</summary>
        DataTable Payable(string where, int intraday, int margin, int clear, bool all, params Oracle.ManagedDataAccess.Client.OracleParameter[] binds)
        {
            return GetDataTable(@"select *, ledgerbalance + margin amount from (select c.firmnumber, c.clientcode, c.clientname, c.branchcode,
 coalesce(-sum(l.amount) filter (where (l.voucherdate < current_date or :intra = 1) and (:clear = 0 or l.chequeno is null or l.clearancedate is not null)), 0) ledgerbalance,
 case when :margin = 1 then coalesce((select marginamount from clientmargin m where m.firmnumber = c.firmnumber and m.clientcode = c.clientcode order by margindate desc limit 1), 0) else 0 end margin
 from clientmaster c left join ledger l on l.firmnumber = c.firmnumber and l.clientcode = c.clientcode where " + where + @" group by 1, 2, 3, 4) r
 where :all = 1 or ledgerbalance + margin > 0 order by 1, 2", binds.Concat(new[] { Param(":intra", intraday), Param(":margin", margin), Param(":clear", clear), Param(":all", all ? 1 : 0) }).ToArray());
        }
}
}
