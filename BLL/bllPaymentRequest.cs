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
    }
}
