/*
 * Builds one Excel workbook per jurisdiction from an operator's daily data, packages statement
 * data for chosen clients, passes audit-report bytes through, and reads or resends mail.
 * GenerateReports pulls two tables through GetOrderReport and GetDailyReportDetail, keeps only
 * jurisdictions that appear in the data and in the caller's list, and writes one file per
 * jurisdiction. getStatementClient serializes the fetched statements to an uploaded file and
 * returns its path through DataPath. generateStatement later reads that file back by path and
 * uploads only the chosen clients' rows. Most failures are appended to a log file whose path is
 * built from string-table entries, and many methods then return an empty or null result instead of
 * throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using App.Packaging;

namespace FenraTo.Web.Service
{
    public partial class ServiceAddon
    {
        #region ::: To Generate MIS and multiclients monthly working mails :::
        /// <summary>
        /// Returns the paths of the workbooks it writes. If anything throws inside the try,
        /// including the rethrow from GetOrderReport, the error is logged and the loop stops. Paths
        /// already added are still returned, so the caller may get a partial or empty list.
        /// </summary>
        private ArrayList GenerateReports(string Operator, DateTime StDate, List<string> lstJurisdiciton)
        {
            System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), "just go inside to createAttachements");
            ArrayList lstDocument = new ArrayList();
            try
            {
                var attachementPath = string.Empty;
                DataTable dtAllTaxingDetails = new DataTable();
                DataTable dtTPRDetails = new DataTable();
                DataTable dtTaxingAuthorityDetails = GetOrderReport(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, Operator, StDate);
                DataTable dtTPRDetai = GetDailyReportDetail(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, Operator, StDate);
                List<string> lstJurisdicitons = new List<string>();
                if (dtTaxingAuthorityDetails.Rows.Count > 0)
                {
                    // Names come from the "Name" column of the order report and the
                    // "JurisdictionName" column of the daily detail. The same name can appear in
                    // both lists until the trim and Distinct below.
                    lstJurisdicitons = dtTaxingAuthorityDetails.AsEnumerable().Select(p => p.Field<string>("Name")).Distinct().ToList();
                }
                if (dtTPRDetai.Rows.Count > 0)
                {
                    var lstCompanyDetails = dtTPRDetai.AsEnumerable().Select(p => p.Field<string>("JurisdictionName"))
                         .Distinct()
                         .ToList();
                    lstCompanyDetails.ForEach(x => lstJurisdicitons.Add(x));
                }
                // Names are trimmed before Distinct, so "A " and "A" count once. Only names the
                // caller listed survive, by exact, case-sensitive List.Contains. For example,
                // table names "A ", "A" and "B" with a caller list of "A" leave just "A".
                List<string> lstTempJuris = lstJurisdicitons.Select(a => a.Trim()).ToList();
                lstJurisdicitons = lstTempJuris;
                lstJurisdicitons = lstJurisdicitons.Distinct().ToList();
                lstJurisdicitons = lstJurisdicitons.Select(x => x.Trim()).Where(x => lstJurisdiciton.Contains(x)).ToList();
                foreach (var juristrn in lstJurisdicitons)
                {
                    System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), "Go inside to -" + juristrn);

                    dtTPRDetails = new DataTable(StringTable.ReadString(17100));
                    dtAllTaxingDetails = new DataTable(StringTable.ReadString(17111));
                    // Clone copies the schema with no rows. A jurisdiction absent from one table
                    // therefore still gets an empty table with the right columns in its workbook.
                    dtTPRDetails = dtTPRDetai.Clone();
                    dtAllTaxingDetails = dtTaxingAuthorityDetails.Clone();
                    if (dtTPRDetai.Rows.Count > 0)
                    {
                        System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), StringTable.ReadString(17122));
                        // The Count check comes first because CopyToDataTable throws on an empty
                        // sequence. Without it, a jurisdiction found in only one table would abort
                        // the loop.
                        if (dtTPRDetai.AsEnumerable().Where(x => x.Field<string>("JurisdictionName").Trim() == juristrn.Trim()).Count() > 0)
                        {
                            System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), StringTable.ReadString(17151));

                            dtTPRDetails = dtTPRDetai.AsEnumerable().Where(x => x.Field<string>("JurisdictionName").Trim() == juristrn.Trim()).CopyToDataTable();
                        }
                    }

                    if (dtTaxingAuthorityDetails.Rows.Count > 0)
                    {
                        System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), StringTable.ReadString(17198));

                        if (dtTaxingAuthorityDetails.AsEnumerable().Where(x => x.Field<string>("Name").Trim() == juristrn.Trim()).Count() > 0)
                        {
                            System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), StringTable.ReadString(17227));

                            dtAllTaxingDetails = dtTaxingAuthorityDetails.AsEnumerable().Where(x => x.Field<string>("Name").Trim() == juristrn.Trim()).CopyToDataTable();
                        }
                    }
                    // The names are set after whichever branch produced each table, so both tables
                    // carry the same fixed names in every workbook.
                    dtTPRDetails.TableName = StringTable.ReadString(17100);
                    dtAllTaxingDetails.TableName = StringTable.ReadString(17111);

                    var exportOutPut = new BLL.Common.ExcelFactory();
                    attachementPath = string.Format(StringTable.ReadString(17274), getDownloadPath(), Operator, juristrn);
                    // Any earlier file at the same operator and jurisdiction path is removed
                    // before the workbook is created again.
                    if (File.Exists(attachementPath)) File.Delete(attachementPath);

                    DataSet dsDataTable = new DataSet();
                    // A DataTable can belong to only one DataSet. Each pass makes new tables
                    // through Clone or CopyToDataTable, so adding them to a fresh set on every
                    // iteration does not conflict.
                    dsDataTable.Tables.Add(dtTPRDetails);
                    dsDataTable.Tables.Add(dtAllTaxingDetails);
                    new BLL.Helper.ExcelGenerator()
                        .Create(attachementPath, dsDataTable, false, "", null, null, true, 0, false);

                    int atCount = lstDocument.Add(attachementPath);
                    System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), attachementPath);
                }
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), ex.ToString());
            }
            return lstDocument;
        }
        /// <summary>
        /// Calls the mailing layer with the same string-table entry for two arguments, 0 for
        /// another, and the date without its time part. On failure it logs and returns an empty
        /// table, so GenerateReports goes on as if there were no daily rows.
        /// </summary>
        private DataTable GetDailyReportDetail(string userName, string accessCode, string DataSting, string FirmNo, string Operator, DateTime stDate)
        {
            DataTable dtgetDailyReportUSDetail = new DataTable();
            List<string> Statustype = new List<string>();
            try
            {
                var JobsLiabilitySummaryBll = new BLL.Mailing.MailSending();
                dtgetDailyReportUSDetail = JobsLiabilitySummaryBll.getDailyReportUSDetail(userName, accessCode, DataSting, FirmNo, StringTable.ReadString(5241), StringTable.ReadString(5241), 0, Operator, stDate.Date);
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), ex.ToString());
            }
            return dtgetDailyReportUSDetail;
        }
        #endregion

        [OperationContract]
        public string generateStatement(List<string> clientID, string DataPath)
        {
            string uploadPath = string.Empty;
            try
            {
                List<Model.MonthlyTransectionDetail> lstMonthlyTransectionDetail = Serialization.Server.Deserialize(File.ReadAllBytes(DataFile(DataPath))) as List<Model.MonthlyTransectionDetail>;
                lstMonthlyTransectionDetail = lstMonthlyTransectionDetail.Select(x => x).Where(x => clientID.Contains(x.KeyClientId)).ToList();

                uploadPath = BLL.Helpers.FileUpoad.UploadFile(Serialization.Server.Serialize(lstMonthlyTransectionDetail), "1.zip");
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), "InnerException" + ex.InnerException);
            }
            return uploadPath;
        }

        /// <summary>
        /// Unlike GetDailyReportDetail, this rethrows after logging. A failure here therefore ends
        /// GenerateReports with an empty attachment list through that method's catch.
        /// </summary>
        private DataTable GetOrderReport(string userName, string accessCode, string DataSting, string FirmNo, string Operator, DateTime stDate)
        {
            DataTable dt = new DataTable();
            try
            {
                var jrbll = new BLL.JobReportBll();
                dt = jrbll.getOrderreport(userName, accessCode, DataSting, FirmNo, Operator, stDate);
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), ex.ToString());
                throw;
            }
            return dt;
        }

        [OperationContract]
        public List<Model.ClientDetail> getStatementClient(DateTime Fromdate, DateTime ToDate, out string DataPath)
        {
            List<Model.ClientDetail> lstClient = new List<Model.ClientDetail>();
            DataPath = string.Empty;
            try
            {
                System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), "InnerException");

                var JobsLiabilitySummaryBll = new BLL.JobReportBll();
                var ObjJobsLiability = JobsLiabilitySummaryBll.getStatement(currentUser, ToDate, string.Empty, int.Parse(currentUser.FinancialYear.Split('-')[0]), Fromdate);
                // Upload happens only when statements were fetched. When none were, DataPath stays
                // empty and an empty list is returned early.
                if (ObjJobsLiability.Count > 0)
                {
                    DataPath = BLL.Helpers.FileUpoad.UploadFile(Serialization.Server.Serialize(ObjJobsLiability), "1.zip");
                    lstClient = ObjJobsLiability.Select(x => x.ClientDetails).ToList();
                    // Each statement carries its own ClientDetails, so the same client repeats
                    // across statements. ListComparer decides which entries count as one client.
                    lstClient = lstClient.Distinct(new FenraTo.Web.Helper.ListComparer()).ToList();
                }
                else return lstClient;
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(string.Format(StringTable.ReadString(15692), string.Format(StringTable.ReadString(15619), AppDomain.CurrentDomain.BaseDirectory)), "InnerException" + ex.InnerException);
            }
            return lstClient;
        }

        [OperationContract]
        public byte[] getAuditReportRulesToDeliver(DateTime stDate, DateTime EndDate, string Operator)
        {
            DataTable dt = new DataTable();
            try
            {
                BLL.Mailing.AuditReportBll audit = new BLL.Mailing.AuditReportBll(currentUser);
                return audit.getAuditReportRulesToDeliver(stDate, EndDate, Operator);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        [OperationContract]
        public byte[] getAuditReportUsUkJobSetting(DateTime stDate, DateTime EndDate, string Operator)
        {
            DataTable dt = new DataTable();
            try
            {
                BLL.Mailing.AuditReportBll audit = new BLL.Mailing.AuditReportBll(currentUser);

                return audit.getAuditReportUsUkJobSetting(stDate, EndDate, Operator);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        [OperationContract]
        public byte[] getAuditReportDomicileCountryLookUp(DateTime stDate, DateTime EndDate, string Operator)
        {
            DataTable dt = new DataTable();
            try
            {
                BLL.Mailing.AuditReportBll audit = new BLL.Mailing.AuditReportBll(currentUser);

                return audit.getAuditReportDomicileCountryLookUp(stDate, EndDate, Operator);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        [OperationContract]
        public byte[] getOperator()
        {
            try
            {
                BLL.Mailing.AuditReportBll audit = new BLL.Mailing.AuditReportBll(currentUser);
                return audit.gtOperator();

            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public void sendBounceContracts(string Sender, int FinYear, DateTime rptDate, bool isSingle, Model.ContractsPermits mContractsPermits)
        {
            try
            {

            }
            catch (Exception ex)
            {
            }
        }

        [OperationContract]
        public byte[] getBounceMailData(string MailUserName, string MailPassword, out string Message)
        {
            Message = string.Empty;
            byte[] ByteLogData = null;
            try
            {
                BLL.Mailing.MailReading maillbl = new BLL.Mailing.MailReading(currentUser);
                maillbl.ReadEmail(MailUserName, MailPassword, ref Message);
                if (!string.IsNullOrEmpty(Message))
                    return null;
                List<Model.BounceEmailData> lstBounceEmailData = maillbl.FillBounceEmailData();
                ByteLogData = Serialization.Server.Serialize(lstBounceEmailData);
                return ByteLogData;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        [OperationContract]
        public string ResendEmail(string UserName, string Password, List<string> lstTransection)
        {
            string Message = string.Empty;
            try
            {
                BLL.Mailing.MailFactory maillbl = new BLL.Mailing.MailFactory(currentUser);
                maillbl.Resendmail(UserName, Password, lstTransection, ref Message);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return Message;
        }
    }
}
