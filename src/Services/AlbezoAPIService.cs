/*
 * Exposes reporting and trade-file operations as a WCF service, and every operation follows the
 * same path. It reads the values under config keys tc0014, tc0015 and tc0016 as user id, password
 * and data module. It packs them with the caller's firm number and a financial year into a
 * Model.modUser through getuserparam. It then hands that user to a new BLL.bllAlbeZoTradefile and
 * returns the string it produces. Some results are wrapped as JSON by getjsonoutput and others are
 * returned raw. Some operations catch exceptions and return the message text as the result, while
 * others let them reach the WCF runtime.
 */
using System;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web.Script.Serialization;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;
using DevExpress.XtraReports.UI;
using System.Globalization;
using System.Security.Cryptography;
using DevExpress.Data.Filtering;
using DevExpress.XtraPrinting;
using System.Web.UI.WebControls;
using DevExpress.XtraReports.Web.ClientControls;
using static FenraTo.Web.Services.AlbezoAPIService;

namespace FenraTo.Web.Services
{
    /// <summary>
    /// An empty Namespace puts the contract in the default namespace, and Allowed lets the service
    /// run with or without ASP.NET compatibility mode.
    /// </summary>
    [ServiceContract(Namespace = "")]
    [SilverlightFaultBehavior]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class AlbezoAPIService
    {

        public AlbezoAPIService()
        {

        }

        /// <summary>
        /// Copies the arguments into a new modUser without checking them, so null or empty values
        /// reach the business layer unchanged; OleClass is always set to false.
        /// </summary>
        Model.modUser getuserparam(string Userid, string Password, string DataModule, string FirmNumber, string FinancialYear)
        {
            Model.modUser ou = new Model.modUser();
            ou.UserName = Userid;
            ou.Password = Password;
            ou.DataString = DataModule;
            ou.FirmNumber = FirmNumber;
            ou.FinancialYear = FinancialYear;
            ou.OleClass = false;
            return ou;
        }
        [XmlSerializerFormat]
        [FaultContract(typeof(string))]
        [OperationContract]
        public string getTradeupload(string p_FirmNumber, string tcStartdate, string tcEnddate)
        {
            // Credentials are read from configuration on each call rather than cached, so a config
            // change applies to the next request.
            string lcUserid = BLL.bllBase.WebConfigVal(null, "tc0014");
            string lcPassword = BLL.bllBase.WebConfigVal(null, "tc0015");
            string lcDataModule = BLL.bllBase.WebConfigVal(null, "tc0016");
            // Unlike the other operations, this one takes the financial year from the
            // "masterfinancialyear" config key instead of BLL.bllBase.getCurFinYear.
            string lcFinancialYear = BLL.bllBase.WebConfigVal(null, "masterfinancialyear");
            string lcFirmNumber = p_FirmNumber;
            Model.modUser uc = getuserparam(lcUserid, lcPassword, lcDataModule, lcFirmNumber, lcFinancialYear);
            string TCTaxadvice = string.Empty; string TCCashmemo = string.Empty; string TCTransactionnote = string.Empty; string TCExceptionnote = string.Empty;
            // The start and end dates are passed as raw strings and are not parsed here. There is
            // no try/catch, so a failure in the export surfaces as a service fault.
            new BLL.bllAlbeZoTradefile(uc).MasterTradefileexport(tcStartdate, tcEnddate, out TCTaxadvice, out TCCashmemo, out TCTransactionnote, out TCExceptionnote);
            // The four outputs are joined in a fixed order without JSON wrapping. If only the cash
            // memo output is empty, the caller gets "x; ; y; z", so the position of each part
            // identifies it.
            return TCTaxadvice + "; " + TCCashmemo + "; " + TCTransactionnote + "; " + TCExceptionnote;
        }
        [XmlSerializerFormat]
        [FaultContract(typeof(string))]
        [OperationContract]
        public string getFinancialstatement(string tcClientcode, string tdStartdate, string tdEnddate, string p_FirmNumber, int tnParticularexchange, string tcExchangecode, int tnEntireproduct, string tcProductcode)
        {
            try
            {
                // ParseExact requires two-digit day, two-digit month and four-digit year separated
                // by hyphens. A slash-separated or single-digit value throws FormatException,
                // which the catch below returns as text.
                DateTime ldStartdate = DateTime.ParseExact(tdStartdate, "dd-MM-yyyy", new CultureInfo("en-GB"));
                DateTime ldEnddate = DateTime.ParseExact(tdEnddate, "dd-MM-yyyy", new CultureInfo("en-GB"));
                string lcuserid = BLL.bllBase.WebConfigVal(null, "tc0014");
                string lcpassword = BLL.bllBase.WebConfigVal(null, "tc0015");
                string lcdatamodule = BLL.bllBase.WebConfigVal(null, "tc0016");
                string lcFinancialYear = BLL.bllBase.getCurFinYear();
                Model.modUser ou = getuserparam(lcuserid, lcpassword, lcdatamodule, p_FirmNumber, lcFinancialYear);
                return getjsonoutput(new BLL.bllAlbeZoTradefile(ou).getFinancialstatement(tcClientcode, ldStartdate, ldEnddate, tnParticularexchange, tcExchangecode, tnEntireproduct, tcProductcode));
            }
            catch (Exception ex)
            {
                // The error comes back as a plain message string in the normal result channel, so
                // callers can tell it from data only because it is not the JSON envelope.
                return ex.Message;
            }
        }
        [XmlSerializerFormat]
        [FaultContract(typeof(string))]
        [OperationContract]
        public string getUltimateDelivery(string tcAsondate, string tcClientCode, int tnentireScrip, string tcScrip, int tnentireproduct, string tcProduct, int tnonlyMismatch, string p_FirmNumber)
        {
            string lcuserid = BLL.bllBase.WebConfigVal(null, "tc0014");
            string lcpassword = BLL.bllBase.WebConfigVal(null, "tc0015");
            string lcdatamodule = BLL.bllBase.WebConfigVal(null, "tc0016");
            string lcFinancialYear = BLL.bllBase.getCurFinYear();
            Model.modUser ou = getuserparam(lcuserid, lcpassword, lcdatamodule, p_FirmNumber, lcFinancialYear);
            // The as-of date is passed on unparsed. The firm number goes both into the user model
            // and as an explicit argument. With no try/catch here, exceptions become service
            // faults.
            return getjsonoutput(new BLL.bllAlbeZoTradefile(ou).getUltimateDelivery(tcAsondate, tcClientCode, tnentireScrip, tcScrip, tnentireproduct, tcProduct, tnonlyMismatch, p_FirmNumber));

        }
        [XmlSerializerFormat]
        [FaultContract(typeof(string))]
        [OperationContract]
        public string getNetPosition(int tnReportType, string tcExchange, string tcBookType, string tcFirmFilter, string tcClientfilter, string tcStartdate, string tcEnddate, string tcMarketdate, string tcProductfilter, int tnIncludeCharges)
        {
            string lcuserid = BLL.bllBase.WebConfigVal(null, "tc0014");
            string lcpassword = BLL.bllBase.WebConfigVal(null, "tc0015");
            string lcdatamodule = BLL.bllBase.WebConfigVal(null, "tc0016");
            string lcFinancialYear = BLL.bllBase.getCurFinYear();
            // tcFirmFilter doubles as the firm number for the user model and as a filter argument
            // below.
            Model.modUser ou = getuserparam(lcuserid, lcpassword, lcdatamodule, tcFirmFilter, lcFinancialYear);
            // The public report type is remapped as 0→1, 1→32 and 2→34. Any other input, negative
            // values included, falls back to 1, so this operation never rejects a report type.
            int lcReportType = 1;
            switch (tnReportType)
            {
                case 0:
                    lcReportType = 1;
                    break;
                case 1:
                    lcReportType = 32;
                    break;
                case 2:
                    lcReportType = 34;
                    break;
                default:
                    lcReportType = 1;
                    break;
            }

            return getjsonoutput(new BLL.bllAlbeZoTradefile(ou).getNetPosition(lcReportType, tcExchange, tcBookType, tcFirmFilter, tcClientfilter, tcStartdate, tcEnddate, tcMarketdate, tcProductfilter, tnIncludeCharges));
        }
        [XmlSerializerFormat]
        [FaultContract(typeof(string))]
        [OperationContract]
        public string getDigitalcontractnote(string tcClientcode, string tdStartdate, string tdEnddate, string p_FirmNumber, string Product, string Exchange, string lcSelect)
        {
            // Assigned on both the success and the exception path, so the single return below
            // always has a value.
            string result;
            try
            {
                DateTime ldStartdate = DateTime.ParseExact(tdStartdate, "dd-MM-yyyy", new CultureInfo("en-GB"));
                DateTime ldEnddate = DateTime.ParseExact(tdEnddate, "dd-MM-yyyy", new CultureInfo("en-GB"));
                string lcuserid = BLL.bllBase.WebConfigVal(null, "tc0014");
                string lcpassword = BLL.bllBase.WebConfigVal(null, "tc0015");
                string lcdatamodule = BLL.bllBase.WebConfigVal(null, "tc0016");
                string lcFinancialYear = BLL.bllBase.getCurFinYear();
                Model.modUser ou = getuserparam(lcuserid, lcpassword, lcdatamodule, p_FirmNumber, lcFinancialYear);
                // The contract-note result is returned as-is, not wrapped by getjsonoutput, unlike
                // the financial statement operation.
                result = new BLL.bllAlbeZoTradefile(ou).getDigitalContract_Api(tcClientcode, ldStartdate, ldEnddate, Product, Exchange, lcSelect);
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }
        [XmlSerializerFormat]
        [FaultContract(typeof(string))]
        [OperationContract]
        public string getBillSummary(string tcClientcode, string tdStartdate, string tdEnddate, string p_FirmNumber, string Product, string Exchange, string lcSelect)
        {
            string result;
            try
            {
                DateTime ldStartdate = DateTime.ParseExact(tdStartdate, "dd-MM-yyyy", new CultureInfo("en-GB"));
                DateTime ldEnddate = DateTime.ParseExact(tdEnddate, "dd-MM-yyyy", new CultureInfo("en-GB"));
                string lcuserid = BLL.bllBase.WebConfigVal(null, "tc0014");
                string lcpassword = BLL.bllBase.WebConfigVal(null, "tc0015");
                string lcdatamodule = BLL.bllBase.WebConfigVal(null, "tc0016");
                string lcFinancialYear = BLL.bllBase.getCurFinYear();
                Model.modUser ou = getuserparam(lcuserid, lcpassword, lcdatamodule, p_FirmNumber, lcFinancialYear);
                // Same flow as the contract-note operation, and likewise returned without the JSON
                // envelope.
                result = new BLL.bllAlbeZoTradefile(ou).getBillSummary(tcClientcode, ldStartdate, ldEnddate, Product, Exchange, lcSelect);
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        [XmlSerializerFormat]
        [FaultContract(typeof(string))]
        [OperationContract]
        public string getClientdet(string tcClientcode, string p_FirmNumber)
        {
            try
            {
                string lcuserid = BLL.bllBase.WebConfigVal(null, "tc0014");
                string lcpassword = BLL.bllBase.WebConfigVal(null, "tc0015");
                string lcdatamodule = BLL.bllBase.WebConfigVal(null, "tc0016");
                string lcFinancialYear = BLL.bllBase.getCurFinYear();
                Model.modUser ou = getuserparam(lcuserid, lcpassword, lcdatamodule, p_FirmNumber, lcFinancialYear);
                // A null or blank client detail string yields the literal "No data" rather than an
                // error.
                return getjsonoutput(new BLL.bllAlbeZoTradefile(ou).getclientdet(tcClientcode));
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        //get output return jsonobj
        string getjsonoutput(string lcvalue)
        {
            // A null, empty or whitespace-only value short-circuits to the plain text "No data",
            // which is not JSON. Callers must check for that text before parsing.
            if (!string.IsNullOrWhiteSpace(lcvalue))
            {
                jsonoutput jsonoutput = new jsonoutput();
                // Status is always "1" on this path. The business value is stored as a string
                // member, so if it is already JSON it is embedded as an escaped string rather than
                // as a nested object.
                jsonoutput.Status = "1";
                jsonoutput.result = lcvalue;
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // JavaScriptSerializer otherwise limits output to its default MaxJsonLength and
                // throws InvalidOperationException on larger reports. Raising the limit to
                // Int32.MaxValue lets large result strings serialize.
                serializer.MaxJsonLength = Int32.MaxValue;
                return serializer.Serialize(jsonoutput);
            }
            else
            {
                // This sentinel reaches callers of every operation that uses getjsonoutput, so
                // changing its text affects all of them.
                return "No data";
            }
        }
    }
}
