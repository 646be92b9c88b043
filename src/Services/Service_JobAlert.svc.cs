/*
 * Runs scheduled mail jobs. chkJob asks JobReportBll which jobs are due, builds a fresh EmailLog
 * for each one and routes it by JobType to a trade-transaction, UK US, getPetraReport or monthly
 * statement handler. Each handler loads rows through the BLL classes and writes PDF or Excel
 * attachments into the Reports\Mails folder under the application base directory. It then sends
 * them through MailFactory, setting client, exchange and recipient fields on the EmailLog before
 * each send. Progress and errors are appended to Reports\JobLog.txt. The trade-transaction
 * handlers log and skip a failing client, while the UK US and statement handlers log and rethrow,
 * which ends the run in chkJob.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using App.Packaging;

namespace FenraTo.Web.Services
{
    /// <summary>
    /// The WCF contract uses an empty namespace and allows ASP.NET compatibility mode. The class
    /// holds no fields: every method creates its own BLL objects. What passes between methods is
    /// only the EmailLog argument and the files written to disk.
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    [System.ServiceModel.ServiceContract(Namespace = "")]
    [SilverlightFaultBehavior()]
    public class JobService
    {
        /// <summary>
        /// Needs no setup, so chkJob can be called on a fresh instance.
        /// </summary>
        public JobService()
        {
        }

        /// <summary>
        /// Every PDF and Excel attachment built here is written to this folder. JobLog.txt sits one
        /// level higher, directly in Reports.
        /// </summary>
        private string GetPath()
        {
            // The result has no trailing backslash, so callers add one in their own format
            // strings, as in {0}\{1}.Pdf.
            return string.Format(@"{0}\Reports\Mails", AppDomain.CurrentDomain.BaseDirectory);
        }
        /// <summary>
        /// Entry point for a job run. The credential, firm and year arguments select the jobs
        /// through JobReportBll.chkJob. After that, each job uses its own FirmName and
        /// FinancialYear from the returned item, while UserName, Password and DataString pass
        /// unchanged to every handler. The success message is returned whenever no exception
        /// escapes, including when no job is due or a handler skipped clients after logging their
        /// errors.
        /// </summary>
        public string chkJob(string UserName, string Password, string DataString, string jobName, string jobtype, string FirmNumber, int FinancialYear)
        {
            try
            {
                BLL.JobReportBll jobbll = new BLL.JobReportBll();
                // The FinancialYear argument is used only for this lookup; handlers read
                // item.FinancialYear instead.
                List<Model.MailClientParameter> List = jobbll.chkJob(UserName, Password, DataString, jobName, jobtype, FirmNumber, FinancialYear);

                // An empty list goes straight to the success message.
                if (List.Count > 0)
                {
                    foreach (Model.MailClientParameter item in List)
                    {
                        // A new log is made per job. Handlers overwrite its client, exchange,
                        // settlement and recipient fields before each send, so one job's values
                        // never carry into the next. The blank codes and settlement 0 stand until
                        // a handler fills them.
                        Model.EmailLog mEmailLog = new Model.EmailLog
                        {
                            UserName = UserName,
                            Password = Password,
                            Datastring = DataString,
                            BookTypeCode = "",
                            ClientCode = "",
                            ExchangeCode = "",
                            EmailDate = System.DateTime.Now,
                            TradeDate = DateTime.Now,
                            FirmNumber = FirmNumber,
                            JobName = item.JobName,
                            SettlementNo = 0,
                            JobType = item.jobType.ToString(),
                            Status = true,
                            UserAction = "Auto"
                        };

                        // These tests are separate ifs, not else-ifs. Each compares against a
                        // different JobType value, so an item reaches at most one handler. An item
                        // of any other type is skipped without error.
                        if (item.jobType == Model.JobType.TradeTransactionSummary)
                        {
                            // IsSingle picks per-client mailing, where each client's contracts
                            // produce a client, an SCB and a family mail. Otherwise contracts are
                            // grouped by FamilyName, and the SCB and family mails go out once per
                            // family.
                            if (item.IsSingle)
                                getTradeTransaction(UserName, Password, DataString, item, mEmailLog);
                            else
                                getTradeTransactionIsFamily(UserName, Password, DataString, item, mEmailLog);
                        }
                        // item.FirmName, not the FirmNumber argument, becomes the firm for the
                        // report query; the log keeps the argument's FirmNumber.
                        if (item.jobType == Model.JobType.UkUsReport)
                            getUkNseReport(UserName, Password, DataString, item.FirmName, item, mEmailLog);


                        // Both job types share one handler, which passes the enum name on as the
                        // report type.
                        if (item.jobType == Model.JobType.CompliancReport || item.jobType == Model.JobType.OrderSummary)
                            getPetraReport(UserName, Password, DataString, item.FirmName, item, mEmailLog);

                        if (item.jobType == Model.JobType.TransectionReport)
                        {
                            // The statement query takes a modUser rather than loose credentials,
                            // so one is built here with the item's firm and its financial year as
                            // text.
                            Model.modUser mmodUser = new Model.modUser
                            {
                                FirmNumber = item.FirmName,
                                FinancialYear = item.FinancialYear.ToString(),
                                UserName = UserName,
                                Password = Password,
                                DataString = DataString
                            };

                            getStatement(mmodUser, item, mEmailLog);


                        }
                    }
                }

                return "Job run Successfully.";
            }
            catch (Exception ex)
            {
                // The failure goes into a file whose path comes from a string-table format filled
                // with the Mails folder. The rethrow then gives the caller the original exception
                // and stack.
                System.IO.File.AppendAllText(string.Format(StringTable.ReadString(20761), GetPath()), StringTable.ReadString(20794) + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Per-client trade mailing for IsSingle jobs. For every client with contracts dated today,
        /// it exports two PDFs. When the client or family is domiciled in CHINA, it also adds
        /// exchange workbooks from getTradeData. It then mails the client, SCB and family
        /// addresses. A failure for one client is logged and the loop moves on, so the job still
        /// reports success.
        /// </summary>
        private void getTradeTransaction(string UserName, string Password, string DataString, Model.MailClientParameter item, Model.EmailLog log)
        {
            // AppendAllText adds no line break, so successive JobLog.txt entries run together
            // unless the text carries its own separator.
            System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), @"china client list");

            BLL.JobReportBll jobbll = new BLL.JobReportBll();
            // Now.Date is today at midnight, so the contract query always covers the day the job
            // runs.
            List<Model.Contract> orderSummaey = jobbll.getContract(UserName, Password, DataString, item.FirmName, System.DateTime.Now.Date, item.FinancialYear);
            if (orderSummaey.Count > 0)
            {
                System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "Send Email From Job");

                // Distinct client codes drive the loop. Each code came from orderSummaey, so the
                // filter below always finds at least one contract and the Count check never skips
                // a client.
                List<string> clients = orderSummaey.Select(e => e.ClientCode).Distinct().ToList();
                foreach (string client in clients)
                {
                    // This try is per client. An error in one client's reports or mails is logged
                    // and the next client still runs; examples are a null address field reaching
                    // Split or a non-numeric SettlementNumber.
                    try
                    {
                        List<Model.Contract> clientOrder = orderSummaey.Select(e => e).Where(e => e.ClientCode == client).ToList();
                        if (clientOrder.Count > 0)
                        {
                            // AttachFileList receives the workbooks from getTradeData. The other
                            // three lists hold the attachments for the client, SCB and family
                            // mails.
                            System.Collections.ArrayList AttachFileList = new System.Collections.ArrayList();
                            System.Collections.ArrayList chAttachFileList = new System.Collections.ArrayList(), ScbAttachFileList = new System.Collections.ArrayList(), familyAttachFile = new System.Collections.ArrayList();

                            // Only this first contract supplies domicile countries, permission
                            // flags, addresses, subjects and codes. The same fields on the
                            // client's other contracts are never read.
                            Model.Contract cont = clientOrder[0];

                            System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), string.Format("Client Residence Country  {0} ", cont.cClientdomicilecountry));
                            // This report and the ContractReport below get the same rows and run
                            // date. Both are exported for every client whatever the countries; the
                            // domicile checks further down decide which file goes to whom.
                            FenraTo.Web.Reports.MailReports.XtraReport1 rpt = new FenraTo.Web.Reports.MailReports.XtraReport1();
                            rpt.DataSource = clientOrder;
                            rpt.pCurrDate.Value = System.DateTime.Now;

                            // The name is the client code alone. getStatement and
                            // getTradeTransactionIsFamily use the same name, so whichever runs
                            // last leaves its file in place.
                            string stroutPath = string.Format(@"{0}\{1}.Pdf", GetPath(), cont.ClientCode);
                            if (System.IO.File.Exists(stroutPath)) System.IO.File.Delete(stroutPath);
                            rpt.ExportToPdf(stroutPath);


                            System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), string.Format("Client Residence Country  {0} ", cont.cClientdomicilecountry));
                            FenraTo.Web.Reports.MailReports.ContractReport contRepotr = new FenraTo.Web.Reports.MailReports.ContractReport();
                            contRepotr.DataSource = clientOrder;
                            contRepotr.pCurrDate.Value = System.DateTime.Now;

                            // The Con suffix keeps the contract report apart from the
                            // {ClientCode}.Pdf file.
                            string outPath = string.Format(@"{0}\{1}Con.Pdf", GetPath(), cont.ClientCode);
                            if (System.IO.File.Exists(outPath)) System.IO.File.Delete(outPath);
                            contRepotr.ExportToPdf(outPath);

                            // Chosen by client domicile: "CHINA" selects the first PDF, "U K" the
                            // Con PDF, and anything else no file. The comparison is exact and
                            // case-sensitive, so "China" or "UK" gives an empty string. The result
                            // feeds the SCB list.
                            string string_CHAttch = cont.cClientdomicilecountry == "CHINA" ? stroutPath :
                                cont.cClientdomicilecountry == "U K" ? outPath :
                                string.Empty;

                            // The same choice keyed on the family domicile; it feeds the client
                            // and family lists. Example for client C1 with client domicile CHINA
                            // and family domicile U K: string_CHAttch is C1.Pdf and string_fmAttch
                            // is C1Con.Pdf.
                            string string_fmAttch = cont.cFamilydomicilecountry == "CHINA" ? stroutPath :
                                cont.cFamilydomicilecountry == "U K" ? outPath :
                                string.Empty;

                            System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), string.Format("Family Residence Country  {0} ", cont.cFamilydomicilecountry));

                            // Workbooks are built if either side is CHINA. Further down they are
                            // attached only to lists whose governing domicile is CHINA.
                            if (cont.cFamilydomicilecountry == "CHINA" || cont.cClientdomicilecountry == "CHINA")
                            {
                                // Exchange names are trimmed because getTradeData trims its own
                                // list before matching it against this one.
                                List<string> CHExchange = clientOrder.Select(e => e.Exchange.Trim()).Distinct().ToList();
                                System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), StringTable.ReadString(17826));

                                // getTradeData catches its own errors and returns whatever files
                                // it created, possibly none, so this call does not abort the
                                // client.
                                AttachFileList = getTradeData(UserName, Password, DataString, item.FirmName, cont.ClientCode, CHExchange);
                            }

                            // Each of the three permission objects gates one list: UkUs equal to 1
                            // fills it, and any other value leaves it empty. The three mails at
                            // the bottom are sent either way.
                            Model.Permissions forUkUs;
                            forUkUs = cont.Client;
                            if (forUkUs.UkUs == 1)
                            {
                                // The client list follows the family domicile, not the client's.
                                if (!string.IsNullOrWhiteSpace(string_fmAttch))
                                    chAttachFileList.Add(string_fmAttch);

                                // Workbooks join the client list only for a CHINA family domicile.
                                // Continuing the example, with client CHINA and family U K, the
                                // client list gets C1Con.Pdf alone.
                                if (cont.cFamilydomicilecountry == "CHINA") ((string[])AttachFileList.ToArray(typeof(string))).Select(e => e.ToString()).ToList().ForEach(e => chAttachFileList.Add(e));
                            }

                            forUkUs = cont.SCB;
                            if (forUkUs.UkUs == 1)
                            {
                                // The SCB list follows the client domicile. In the example it gets
                                // C1.Pdf and then C1's workbooks.
                                if (!string.IsNullOrWhiteSpace(string_CHAttch))
                                    ScbAttachFileList.Add(string_CHAttch);

                                if (cont.cClientdomicilecountry == "CHINA") ((string[])AttachFileList.ToArray(typeof(string))).Select(e => e.ToString()).ToList().ForEach(e => ScbAttachFileList.Add(e));
                            }

                            forUkUs = cont.Family;
                            if (forUkUs.UkUs == 1)
                            {
                                // The family list follows the same rules as the client list, so
                                // both hold the same files when both flags are 1.
                                if (!string.IsNullOrWhiteSpace(string_fmAttch))
                                    familyAttachFile.Add(string_fmAttch);

                                if (cont.cFamilydomicilecountry == "CHINA") ((string[])AttachFileList.ToArray(typeof(string))).Select(e => e.ToString()).ToList().ForEach(e => familyAttachFile.Add(e));
                            }

                            // These log fields come from the first contract and stay set for all
                            // three sends below. The next client overwrites them.
                            log.BookTypeCode = cont.GroupCode;
                            log.ExchangeCode = cont.Exchange;
                            log.ClientCode = cont.ClientCode;
                            // Int32.Parse throws on a null or non-numeric SettlementNumber. The
                            // catch below then logs it, and none of this client's mails go out.
                            log.SettlementNo = Int32.Parse(cont.SettlementNumber);
                            log.FamilyCode = cont.FamilyCode;

                            BLL.Mailing.MailFactory mFactory = new BLL.Mailing.MailFactory();
                            log.Recipient = "Client";
                            // The client mail takes the contract's FamilyMailSubject and
                            // FamilyMailBody. It is the only one of the three with CC and BCC
                            // lists. Split(';') turns each semicolon-separated field into an
                            // address array.
                            mFactory.SendEmail(cont.ClientEmailID.Split(';'), item.SenderAddress, cont.FamilyMailSubject, cont.FamilyMailBody, (string[])chAttachFileList.ToArray(typeof(string)), log, Convert.ToString(item.FinancialYear), cont.clientemailCC.Split(';'), cont.clientemailbcc.Split(';'));
                            // The recipient label carries the client domicile, giving for example
                            // "SCB CHINA". This mail uses ClientMailSubject and ClientMailBody.
                            log.Recipient = string.Format("SCB {0}", cont.cClientdomicilecountry);
                            mFactory.SendEmail(cont.ScbEmailID.Split(';'), item.SenderAddress, cont.ClientMailSubject, cont.ClientMailBody, (string[])ScbAttachFileList.ToArray(typeof(string)), log, Convert.ToString(item.FinancialYear));

                            log.Recipient = "Familly";
                            mFactory.SendEmail(cont.FamilyEmailID.Split(';'), item.SenderAddress, cont.FamilyMailSubject, cont.FamilyMailBody, (string[])familyAttachFile.ToArray(typeof(string)), log, Convert.ToString(item.FinancialYear));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only ex.Message is kept. The exception is swallowed so the remaining
                        // clients still run.
                        System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "china Email Exception   {" + ex.Message + "},");
                    }
                }
            }
        }

        /// <summary>
        /// UK US job handler. Each row of the first table from UkUSReportInitialData gives an
        /// EXCHANGE_P value and an EMAILS list. For each row, the report data is fetched and split
        /// into one Excel file per value of a string-table-named column. All of that row's files
        /// are then mailed to its EMAILS addresses. An error on any row is logged twice and
        /// rethrown, which stops the remaining rows and fails chkJob.
        /// </summary>
        public void getUkNseReport(string UserName, string Password, string DataString, string FirmNumber, Model.MailClientParameter item, Model.EmailLog log)
        {
            try
            {
                System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "Request For UK US report");
                BLL.JobReportBll jobbll = new BLL.JobReportBll();
                System.Data.DataSet ds = jobbll.UkUSReportInitialData(UserName, Password, DataString, FirmNumber, System.DateTime.Now);

                // The three nested checks leave the method without error when the set is null, has
                // no tables, or its first table has no rows.
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                            {
                                try
                                {
                                    // This list is created per row, so each mail carries only the
                                    // files made for its own exchanges.
                                    System.Collections.ArrayList AttachFileList = new System.Collections.ArrayList();
                                    string Exchanges = BLL.bllBase.String(row["EXCHANGE_P"], true);
                                    // Country stays empty. getUkUsReport receives it as given, and
                                    // the recipient label below becomes "SCB " with a trailing
                                    // space.
                                    string Country = string.Empty;

                                    System.Data.DataTable dtData = jobbll.getUkUsReport(UserName, Password, DataString, FirmNumber, Exchanges, Country);

                                    // If no data comes back, no file is made. The list then stays
                                    // empty and the send below is skipped.
                                    if (dtData != null)
                                    {
                                        if (dtData.Rows.Count > 0)
                                        {
                                            string UkUsfileName = string.Empty;
                                            // Distinct values of the string-table-named column;
                                            // each one becomes its own workbook, held in
                                            // BranchCodeList.
                                            List<string> BranchCodeList = dtData.AsEnumerable().Select(e => e[StringTable.ReadString(32758)].ToString()).Distinct().ToList();
                                            // Builds a file prefix from the first character of
                                            // each space-separated word: an Exchanges value of "AB
                                            // CD" gives "AC". Two adjacent spaces create an empty
                                            // word whose e[0] throws, and the row's catch then
                                            // rethrows.
                                            Exchanges.Split(' ').ToList().ForEach(e => UkUsfileName += e[0].ToString());

                                            foreach (string item_Branch in BranchCodeList)
                                            {
                                                // Clone copies columns only. The matching rows are
                                                // then loaded into it, giving one table per branch
                                                // with the original schema.
                                                System.Data.DataTable UKUSdt_SplitByBranch = new System.Data.DataTable();
                                                UKUSdt_SplitByBranch = dtData.Clone();
                                                dtData.AsEnumerable().Where(e => e.Field<string>(StringTable.ReadString(32758)) == item_Branch).CopyToDataTable(UKUSdt_SplitByBranch, System.Data.LoadOption.OverwriteChanges);
                                                // The name joins the prefix, a string-table
                                                // separator and the branch; the format and extension
                                                // also come from string-table entries. Rows with the
                                                // same exchange initials and branch reuse one name.
                                                // A later row therefore deletes and replaces an
                                                // earlier row's file after that file has already
                                                // been mailed.
                                                string outPath = string.Format(StringTable.ReadString(15833), GetPath(), UkUsfileName + StringTable.ReadString(1201) + item_Branch, StringTable.ReadString(15854));

                                                BLL.Common.ExcelFactory fact = new BLL.Common.ExcelFactory();
                                                if (System.IO.File.Exists(outPath))
                                                    System.IO.File.Delete(outPath);

                                                // Each branch table is new and goes into its own new
                                                // DataSet. It is renamed Transactions before the
                                                // workbook is generated from that set.
                                                System.Data.DataSet ds_UKUSdt_SplitByBranch = new System.Data.DataSet();
                                                ds_UKUSdt_SplitByBranch.Tables.Add(UKUSdt_SplitByBranch);

                                                UKUSdt_SplitByBranch.TableName = "Transactions";
                                                new BLL.Helper.ExcelGenerator().Create(outPath, ds_UKUSdt_SplitByBranch, false, "", null, null, true, 0, false);
                                                int count = AttachFileList.Add(outPath);
                                            }
                                        }
                                    }

                                    // Nothing is sent for a row that produced no files.
                                    if (AttachFileList.Count > 0)
                                    {
                                        BLL.Mailing.MailFactory mFactory = new BLL.Mailing.MailFactory();
                                        // The trade date in the log is looked up from one day
                                        // before now, once per row, just ahead of the send.
                                        log.TradeDate = jobbll.getLastTrade(System.DateTime.Now.AddDays(-1), UserName, Password, DataString, FirmNumber);
                                        log.Recipient = string.Format("SCB {0}", Country);
                                        mFactory.SendEmail(BLL.bllBase.String(row["EMAILS"], true).Split(';'), item.SenderAddress, item.MailSubject, item.MailBody, (string[])AttachFileList.ToArray(typeof(string)), log, item.FinancialYear.ToString());
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The rethrow reaches the outer catch, which appends a second
                                    // entry and rethrows again to chkJob.
                                    System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "UK US Email Exception   {" + ex.Message + "},");
                                    throw;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "GetUkUs Exception   {" + ex.Message + "},");
                throw;
            }
        }

        /// <summary>
        /// Forwards the job to PetraReportbl. The trimmed JobType name is the report type and the
        /// date is today at midnight. The job's log object is passed on for that class to use.
        /// </summary>
        private void getPetraReport(string UserName, string Password, string DataString, string FirmNumber, Model.MailClientParameter item, Model.EmailLog mEmailLog)
        {
            BLL.PetraReportbl pbl = new BLL.PetraReportbl();
            string reportType = item.jobType.ToString().Trim();
            pbl.GetPetraReport(UserName, Password, DataString, FirmNumber, System.DateTime.Now.Date, reportType, mEmailLog, item.FinancialYear.ToString(), "");
        }

        /// <summary>
        /// Builds one Excel workbook per exchange, pairing rows from the order report and the daily
        /// detail report for one client. Only exchange names that appear in the reports and also in
        /// the Exchange argument produce a file. Any exception is logged in full and the files
        /// created so far are returned. Callers may therefore get a partial or empty list, but no
        /// exception from inside the try.
        /// </summary>
        private System.Collections.ArrayList getTradeData(string UserName, string Password, string DataString, string Firmnumber, string ClientCode, List<string> Exchange)
        {
            System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "CreateTradetAttachment");
            System.Collections.ArrayList AttachFileList = new System.Collections.ArrayList();
            try
            {
                System.Data.DataTable dt = new System.Data.DataTable(), mlSub_List = new System.Data.DataTable();

                // getOrderreport rethrows its errors, and the catch below turns that into an early
                // return. getDailyReportUSDetail swallows its errors and hands back an empty
                // table.
                dt = getOrderreport(UserName, Password, DataString, Firmnumber, ClientCode);
                mlSub_List = getDailyReportUSDetail(UserName, Password, DataString, Firmnumber, ClientCode);

                List<string> ExMainList = new List<string>();
                // Exchange names are gathered from the order report's EXCHANGE column and from the
                // detail rows' string-table-named column.
                if (dt.Rows.Count > 0)
                {
                    ExMainList = dt.AsEnumerable().Select(e => e.Field<string>("EXCHANGE")).Distinct().ToList();
                    // The string[] fills the format's argument list, so {0} shows only the first
                    // exchange.
                    System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), string.Format("ComEx  {0} ", ExMainList.ToArray()));
                }
                if (mlSub_List.Rows.Count > 0)
                {
                    mlSub_List.AsEnumerable().Select(e => e.Field<string>(StringTable.ReadString(32758))).Distinct().ToList().ForEach(e => ExMainList.Add(e));
                    System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), string.Format("com+Subex  {0} ", ExMainList.ToArray()));
                }

                // Trim, then dedupe, then keep only names the caller passed. Example: reports
                // giving "AB ", "CD" and "CD" with Exchange holding AB leave just AB, so one
                // workbook is made.
                ExMainList = ExMainList.Select(e => e.Trim()).ToList();
                ExMainList = ExMainList.Distinct().ToList();
                ExMainList = ExMainList.Where(e => Exchange.Contains(e)).ToList();
                System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), string.Format("OmmonComlist  {0} ", ExMainList.ToArray()));


                foreach (string ExchangeName in ExMainList)
                {
                    System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "For Each    " + ExchangeName);

                    // The clones start with each source's columns and no rows. An exchange absent
                    // from one report still contributes an empty table of that shape.
                    System.Data.DataTable dtRemisier = dt.Clone(), modSubRemisier = mlSub_List.Clone();
                    if (mlSub_List.Rows.Count > 0)
                    {
                        System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "Exchange before  ");

                        // CopyToDataTable without a target throws on an empty sequence, so the
                        // count test comes first.
                        if (mlSub_List.AsEnumerable().Where(e => e.Field<string>(StringTable.ReadString(32758)).Trim() == ExchangeName.Trim()).Count() > 0)
                        {
                            System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "Exchange   ");
                            modSubRemisier = mlSub_List.AsEnumerable().Where(e => e.Field<string>(StringTable.ReadString(32758)).Trim() == ExchangeName.Trim()).CopyToDataTable();
                        }
                    }

                    if (dt.Rows.Count > 0)
                    {
                        System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "Com.Such    ");

                        if (dt.AsEnumerable().Where(e => e.Field<string>("EXCHANGE").Trim() == ExchangeName.Trim()).Count() > 0)
                        {
                            System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "Comm Enter ");
                            // The order-report rows for this exchange replace the empty clone; the
                            // same guard applies.
                            dtRemisier = dt.AsEnumerable().Where(e => e.Field<string>("EXCHANGE").Trim() == ExchangeName.Trim()).CopyToDataTable();
                        }
                    }


                    // Both tables are renamed and added to one DataSet, the sub table first, and
                    // the set is handed to ExcelGenerator with those names.
                    modSubRemisier.TableName = "Sub Report";
                    dtRemisier.TableName = "Com Report";

                    BLL.Common.ExcelFactory language = new BLL.Common.ExcelFactory();
                    // The path is built from client code and exchange, so an existing file for the
                    // same pair is deleted and regenerated.
                    string stroutPath = string.Format(@"{0}\PortfolioReport_{1}_{2}.Xls", GetPath(), ClientCode, ExchangeName);

                    if (System.IO.File.Exists(stroutPath))
                        System.IO.File.Delete(stroutPath);

                    System.Data.DataSet ds = new System.Data.DataSet();
                    ds.Tables.Add(modSubRemisier);
                    ds.Tables.Add(dtRemisier);
                    new BLL.Helper.ExcelGenerator().Create(stroutPath, ds, false, "", null, null, true, 0, false);

                    int count = AttachFileList.Add(stroutPath);
                    System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), stroutPath);
                }
            }
            catch (Exception ex)
            {
                // Swallowed: the caller continues with whatever files were added before the
                // failure.
                System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), ex.ToString());
            }
            return AttachFileList;
        }

        /// <summary>
        /// Fetches the order report for one client, passing null as the last argument. Errors are
        /// logged in full and rethrown so that getTradeData's catch sees them.
        /// </summary>
        private System.Data.DataTable getOrderreport(string UserName, string Password, string DataString, string Firmnumber, string ClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                BLL.JobReportBll jobbll = new BLL.JobReportBll();
                dt = jobbll.getOrderreport(UserName, Password, DataString, Firmnumber, ClientCode, null);
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), ex.ToString());
                throw;
            }
            return dt;
        }

        /// <summary>
        /// Fetches daily detail rows for one client dated today; the empty strings and 0 are passed
        /// as given. Errors are logged and swallowed, and the empty DataTable created above is
        /// returned. It has no rows, so getTradeData skips it.
        /// </summary>
        private System.Data.DataTable getDailyReportUSDetail(string UserName, string Password, string DataString, string Firmnumber, string ClientCode)
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                BLL.Mailing.MailSending jobbll = new BLL.Mailing.MailSending();
                dt = jobbll.getDailyReportUSDetail(UserName, Password, DataString, Firmnumber, "", "", 0, ClientCode, System.DateTime.Now.Date);
            }
            catch (Exception ex)
            {
                System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), ex.ToString());
            }
            return dt;
        }

        /// <summary>
        /// Family-wise trade mailing for jobs that are not IsSingle. Today's contracts are grouped
        /// by FamilyName, and each client in a family still gets its own PDFs and client mail. SCB
        /// attachments are pooled into one CHINA mail and one U K mail per family, followed by one
        /// family mail. Per-client errors are logged and skipped; errors in the family-level sends
        /// are not caught here and end the run through chkJob.
        /// </summary>
        private void getTradeTransactionIsFamily(string UserName, string Password, string DataString, Model.MailClientParameter item, Model.EmailLog log)
        {
            // These are declared outside the family loop. The subject and body last set for a
            // CHINA or U K client therefore carry over to later families that set none of their
            // own.
            string uk_strsubject = string.Empty, uk_strsqlBody = string.Empty;
            string ch_strsubject = string.Empty, ch_strsqlBody = string.Empty;
            System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "china Family wise");

            BLL.JobReportBll jobbll = new BLL.JobReportBll();
            // One MailFactory serves every send in this method.
            BLL.Mailing.MailFactory mFactory = new BLL.Mailing.MailFactory();
            List<Model.Contract> orderSummaey = jobbll.getContract(UserName, Password, DataString, item.FirmName, System.DateTime.Now.Date, item.FinancialYear);
            // Family names are read before the count test. An empty contract list gives no
            // families, and the method does nothing.
            List<string> family = orderSummaey.Select(e => e.FamilyName).Distinct().ToList();

            if (orderSummaey.Count > 0)
            {
                foreach (string Fmily in family)
                {
                    System.Collections.ArrayList familyAttachFile = new System.Collections.ArrayList(), ScbAttachFileList = new System.Collections.ArrayList(), ukScbAttachFileList = new System.Collections.ArrayList();
                    // These are per-family address holders. A client with the SCB flag overwrites
                    // them below.
                    string strACCESSFirm_ScbEmail = string.Empty;
                    string strACCESSFirm_UkScbEmail = string.Empty;
                    // Starts as an empty Contract and is replaced by each client's first contract.
                    // After the client loop it holds the last processed client's data, which the
                    // family mail uses.
                    Model.Contract cont = new Model.Contract();
                    System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "Send Email From Job");

                    List<string> clientLIst = new List<string>();
                    // Collects this family's client codes from (ClientCode, FamilyName) pairs
                    // after Distinct. How many repeats Distinct removes depends on
                    // ClientFamilyPair's equality.
                    orderSummaey.Select(e => new ClientFamilyPair<string, string>(e.ClientCode, e.FamilyName)).Where(e => e.FamilyName == Fmily).Distinct().ToList().ForEach(e => clientLIst.Add(e.ClientCode));
                    // The default address comes from the first contract in the whole day's list
                    // with that client domicile, not only from this family. ?? covers both no
                    // match and a null ScbEmailID.
                    strACCESSFirm_ScbEmail = orderSummaey.Where(e => e.cClientdomicilecountry == "CHINA").Select(e => e.ScbEmailID).FirstOrDefault() ?? string.Empty;
                    strACCESSFirm_UkScbEmail = orderSummaey.Where(e => e.cClientdomicilecountry == "U K").Select(e => e.ScbEmailID).FirstOrDefault() ?? string.Empty;

                    foreach (string client in clientLIst)
                    {
                        // Reset per client, so one client's workbooks never reach another client's
                        // lists.
                        System.Collections.ArrayList AttachFileList = new System.Collections.ArrayList();
                        try
                        {
                            List<Model.Contract> clientOrder = orderSummaey.Select(e => e).Where(e => e.ClientCode == client).ToList();

                            if (clientOrder.Count > 0)
                            {
                                System.Collections.ArrayList chAttachFileList = new System.Collections.ArrayList();
                                cont = clientOrder[0];

                                // Only CHINA and U K clients set the shared subject and body used
                                // by the pooled SCB mails. A later client of the same country
                                // overwrites them.
                                if (cont.cClientdomicilecountry == "CHINA")
                                {
                                    ch_strsubject = cont.ClientMailSubject;
                                    ch_strsqlBody = cont.ClientMailBody;
                                }
                                else if (cont.cClientdomicilecountry == "U K")
                                {
                                    uk_strsubject = cont.ClientMailSubject;
                                    uk_strsqlBody = cont.ClientMailBody;
                                }

                                System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), string.Format("Client Residence Country  {0} ", cont.cClientdomicilecountry));
                                FenraTo.Web.Reports.MailReports.XtraReport1 rpt = new FenraTo.Web.Reports.MailReports.XtraReport1();
                                rpt.DataSource = clientOrder;
                                rpt.pCurrDate.Value = System.DateTime.Now;

                                string stroutPath = string.Format(@"{0}\{1}.Pdf", GetPath(), cont.ClientCode);
                                if (System.IO.File.Exists(stroutPath)) System.IO.File.Delete(stroutPath);
                                rpt.ExportToPdf(stroutPath);

                                System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), string.Format("Client Residence Country  {0} ", cont.cClientdomicilecountry));
                                FenraTo.Web.Reports.MailReports.ContractReport contRepotr = new FenraTo.Web.Reports.MailReports.ContractReport();
                                contRepotr.DataSource = clientOrder;
                                contRepotr.pCurrDate.Value = System.DateTime.Now;
                                string outPath = string.Format(@"{0}\{1}Con.Pdf", GetPath(), cont.ClientCode);
                                if (System.IO.File.Exists(outPath)) System.IO.File.Delete(outPath);
                                contRepotr.ExportToPdf(outPath);

                                string string_CHAttch = cont.cClientdomicilecountry == "CHINA" ? stroutPath :
                                    cont.cClientdomicilecountry == "U K" ? outPath :
                                    string.Empty;
                                string string_fmAttch = cont.cFamilydomicilecountry == "CHINA" ? stroutPath :
                                    cont.cFamilydomicilecountry == "U K" ? outPath :
                                    string.Empty;

                                if (cont.cFamilydomicilecountry == "CHINA" || cont.cClientdomicilecountry == "CHINA")
                                {
                                    List<string> CHExchange = clientOrder.Select(e => e.Exchange.Trim()).Distinct().ToList();
                                    // The exchange array fills a string-table format; CHExchange
                                    // has at least one entry because clientOrder is never empty.
                                    System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), string.Format(StringTable.ReadString(20961), CHExchange.ToArray()));

                                    AttachFileList = getTradeData(UserName, Password, DataString, item.FirmName, cont.ClientCode, CHExchange);
                                }

                                if (cont.Client.UkUs == 1)
                                {
                                    if (!string.IsNullOrWhiteSpace(string_fmAttch))
                                        chAttachFileList.Add(string_fmAttch);

                                    if (cont.cFamilydomicilecountry == "CHINA") ((string[])AttachFileList.ToArray(typeof(string))).Select(e => e.ToString()).ToList().ForEach(e => chAttachFileList.Add(e));

                                }
                                // For a CHINA client with SCB flag 1, its {ClientCode}.Pdf and all
                                // its workbooks join the pooled CHINA list. The client's
                                // ScbEmailID also replaces the default address.
                                if (cont.SCB.UkUs == 1 && cont.cClientdomicilecountry == "CHINA")
                                {
                                    if (!string.IsNullOrWhiteSpace(string_CHAttch))
                                    {
                                        ScbAttachFileList.Add(string_CHAttch);
                                        strACCESSFirm_ScbEmail = cont.ScbEmailID;
                                    }

                                    ((string[])AttachFileList.ToArray(typeof(string))).Select(e => e.ToString()).ToList().ForEach(e => ScbAttachFileList.Add(e));
                                }
                                else if (cont.SCB.UkUs == 1 && cont.cClientdomicilecountry == "U K")
                                {
                                    if (!string.IsNullOrWhiteSpace(string_CHAttch))
                                    {
                                        ukScbAttachFileList.Add(string_CHAttch);
                                        strACCESSFirm_UkScbEmail = cont.ScbEmailID;
                                    }
                                }
                                // Family attachments build up across all clients of the family and
                                // go out once, after the client loop.
                                if (cont.Family.UkUs == 1)
                                {


                                    if (!string.IsNullOrWhiteSpace(string_fmAttch))
                                        familyAttachFile.Add(string_fmAttch);


                                    if (cont.cFamilydomicilecountry == "CHINA") ((string[])AttachFileList.ToArray(typeof(string))).Select(e => e.ToString()).ToList().ForEach(e => familyAttachFile.Add(e));
                                }

                                log.BookTypeCode = cont.GroupCode;
                                log.ExchangeCode = cont.Exchange;
                                log.ClientCode = cont.ClientCode;
                                log.SettlementNo = Int32.Parse(cont.SettlementNumber);
                                log.FamilyCode = cont.FamilyCode;

                                log.Recipient = "Client";
                                // Only the client mail is sent per client. The SCB and family
                                // mails wait until every client of the family is processed.
                                mFactory.SendEmail(cont.ClientEmailID.Split(';'), item.SenderAddress, cont.FamilyMailSubject, cont.FamilyMailBody, (string[])chAttachFileList.ToArray(typeof(string)), log, Convert.ToString(item.FinancialYear), cont.clientemailCC.Split(';'), cont.clientemailbcc.Split(';'));
                            }
                        }
                        catch (Exception ex)
                        {
                            System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "china Email Exception   {" + ex.Message + "},");
                        }
                    }

                    // The pooled mails go out only when their list holds files. ClientCode is
                    // cleared because they cover the whole family. The U K recipient label comes
                    // from a string-table entry.
                    if (ukScbAttachFileList.Count > 0)
                    {
                        log.ClientCode = "";
                        log.Recipient = StringTable.ReadString(21018);
                        mFactory.SendEmail(strACCESSFirm_UkScbEmail.Split(';'), item.SenderAddress, uk_strsubject, uk_strsqlBody, (string[])ukScbAttachFileList.ToArray(typeof(string)), log, Convert.ToString(item.FinancialYear));
                    }

                    // The CHINA address is the last flagged CHINA client's ScbEmailID, or the
                    // day's default set before the client loop.
                    if (ScbAttachFileList.Count > 0)
                    {
                        log.ClientCode = "";
                        log.Recipient = "CHINA";
                        mFactory.SendEmail(strACCESSFirm_ScbEmail.Split(';'), item.SenderAddress, ch_strsubject, ch_strsqlBody, (string[])ScbAttachFileList.ToArray(typeof(string)), log, Convert.ToString(item.FinancialYear));
                    }

                    // The family mail is sent even with no attachments and takes address, subject
                    // and body from cont, the last client's contract. It runs outside any try, so
                    // a failure here propagates to chkJob.
                    log.Recipient = "Familly";
                    log.ClientCode = "";
                    mFactory.SendEmail(cont.FamilyEmailID.Split(';'), item.SenderAddress, cont.FamilyMailSubject, cont.FamilyMailBody, (string[])familyAttachFile.ToArray(typeof(string)), log, Convert.ToString(item.FinancialYear));
                }
            }
        }

        /// <summary>
        /// Monthly transaction job handler. Statement rows for the report date and period are
        /// grouped by client, and each client gets a PDF of its rows. The PDF is mailed to the
        /// client address and to the family address when each is non-blank. Any error is logged and
        /// rethrown, ending the job run.
        /// </summary>
        public void getStatement(Model.modUser mmodUser, Model.MailClientParameter item, Model.EmailLog mEmailLog)
        {
            System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "Request For getStatement");
            BLL.JobReportBll jobbll = new BLL.JobReportBll();
            System.Collections.Generic.List<Model.MonthlyTransectionDetail> trans = new List<Model.MonthlyTransectionDetail>();
            string strBody = string.Empty;

            try
            {
                // The period text is trimmed for both BLL calls.
                trans = jobbll.getStatement(mmodUser, item.TransReportDate, item.TransReportPeriod.Trim(), item.FinancialYear);
                DateTime fromDate = jobbll.GetNewFromDate(item.TransReportDate, item.TransReportPeriod.Trim());
                // The period runs from fromDate to TransReportDate, in dd-MMM-yyyy form (5 March 2024 gives "05-Mar-2024").
                strBody = string.Format("This email contains Portfolio Reports for the period from {0} to {1}", fromDate.ToString("dd-MMM-yyyy"), item.TransReportDate.ToString("dd-MMM-yyyy"));

                if (trans.Count > 0)
                {
                    System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "counter > 0");
                    // Distinct client codes from the same list, so the per-client count check
                    // below always passes.
                    List<string> clientList = trans.Select(e => e.ClientCode).Distinct().ToList();
                    foreach (string client in clientList)
                    {
                        System.Collections.Generic.List<Model.MonthlyTransectionDetail> transByClient = trans.Select(e => e).Where(e => e.ClientCode == client).ToList();

                        if (transByClient.Count > 0)
                        {
                            System.Collections.ArrayList AttachFileList = new System.Collections.ArrayList();
                            FenraTo.Web.Reports.MailReports.MontholyTransectionDetail rpt = new FenraTo.Web.Reports.MailReports.MontholyTransectionDetail();
                            rpt.DataSource = transByClient;
                            // Same {ClientCode}.Pdf name as the trade handlers' first report; any
                            // earlier file of that name is replaced by this statement.
                            string path = string.Format(@"{0}\{1}.Pdf", GetPath(), transByClient[0].ClientCode);

                            if (System.IO.File.Exists(path))
                                System.IO.File.Delete(path);

                            rpt.ExportToPdf(path);
                            int count = AttachFileList.Add(path);

                            mEmailLog.Recipient = "Family";
                            mEmailLog.ClientCode = transByClient[0].ClientCode;

                            // Both sends below go out with Recipient "Client", the last value
                            // assigned, and with this client's code.
                            mEmailLog.Recipient = "Client";
                            BLL.Mailing.MailFactory mFactory = new BLL.Mailing.MailFactory();
                            // The client mail is skipped for a blank address and carries CC and
                            // BCC lists. strBody, the period sentence built above, is passed to
                            // both sends.
                            if (transByClient[0].ClientEmail.Trim() != string.Empty)
                                mFactory.SendEmail(transByClient[0].ClientEmail.Split(';'), item.SenderAddress, item.MailSubject, item.MailBody, (string[])AttachFileList.ToArray(typeof(string)), mEmailLog, Convert.ToString(item.FinancialYear), transByClient[0].ClientCC.Split(';'), transByClient[0].ClientBCC.Split(';'), false, strBody);

                            // The family mail passes null for CC and BCC and shares the same
                            // attachment file.
                            if (transByClient[0].FamEmail.Trim() != string.Empty)
                                mFactory.SendEmail(transByClient[0].FamEmail.Split(';'), item.SenderAddress, item.MailSubject, item.MailBody, (string[])AttachFileList.ToArray(typeof(string)), mEmailLog, Convert.ToString(item.FinancialYear), null, null, false, strBody);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged before the rethrow, so a failing client stops every
                // later client in this statement job.
                System.IO.File.AppendAllText(string.Format(@"{0}\Reports\JobLog.txt", @AppDomain.CurrentDomain.BaseDirectory), "Monthly Transaction  {" + ex.Message + "},");
                throw;
            }
        }
    }

}
