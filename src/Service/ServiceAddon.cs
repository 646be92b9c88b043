/*
 * Exposes WCF operations for a staged report-and-mail workflow that runs for the signed-in
 * currentUser. getClientDetail loads contracts for a report date, writes the whole list to a
 * serialized file, returns its path through DatPath, and returns one pick-list row per client or
 * per family. generateReport reads such a contract file back and filters it by opt-out flag and
 * the chosen codes. It then writes up to three subset files and returns their paths in a fixed
 * order. getStatement reads a file of monthly transaction details and sends one round of statement
 * mail per family. Every file path passed back in from a caller goes through DataFile before it is
 * read, and progress and errors are appended to the log file built from FlLogGen and the
 * application base directory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using ICSharpCode.SharpZipLib.Zip;
using System.Web;
using System.Data;
using FenraTo.Web.Helper;
using Model;
using Serialization;

namespace FenraTo.Web.Service
{
    public partial class ServiceAddon
    {
    
        /// <summary>
        /// Returns distinct pick-list rows and, through DatPath, the path of a file holding every
        /// contract found, so a later call can work on the full data. The time part of rptDate is
        /// dropped before the query, and the query also uses the current user's credentials, firm
        /// number and FinancialYear.
        /// </summary>
        [OperationContract]
        public List<Model.ClientDetail> getClientDetail(DateTime rptDate,int FinancialYear,bool FamilyWise, out string DatPath)
        {
            try
            {{
                    BLL.JobReportBll objJobReport = new BLL.JobReportBll();
                    List<Model.Contract> item = objJobReport.getContract(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, rptDate.Date,FinancialYear);

                    // This branch only writes a log line. An empty contract list is still
                    // serialized and uploaded, and the method then returns an empty list.
                    if (item.Count > 0)
                    {
                        File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), "Data found - client count - int please start generate");
                    }
                    else
                    {
                        File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), "No contract found on client");
                    }

                    // The full contract list is serialized, not the distinct projection, so the
                    // file keeps every contract field for generateReport to filter later.
                    DatPath = BLL.Helpers.FileUpoad.UploadFile(Server.Serialize(item), ".txt");
                    List<Model.ClientDetail> CR = new List<Model.ClientDetail>();
                    
                    // FamilyWise selects the projection. Family rows fill only the family fields,
                    // FamilyGrp and FamEmail. Client rows fill the client code, name, FamilyGrp
                    // and the mail To, CC and BCC fields.
                    if(FamilyWise)
                        CR = (from r in item
                              select new Model.ClientDetail
                              {
                                  // The display name puts the code in front of the name, so code
                                  // "F01" with name "ABC" gives "F01-ABC".
                                  FamilyCode = r.ContractFamCode,
                                  FamilyName = r.ContractFamCode + "-" + r.ContractFamName,
                                  FamilyGrp = r.ContractFamGrp,
                                  FamEmail=r.FamEmail,
                              }).Distinct().ToList();
                    else
                        CR = (from r in item
                              select new Model.ClientDetail
                              {
                                  // The display name is built the same way, for example code "C07"
                                  // with name "XYZ" gives "C07-XYZ".
                                  CLientCode = r.ContractClientCode,
                                  Clientname = r.ContractClientCode + "-" + r.ContractClientName,
                                  FamilyGrp = r.ContractFamGrp,
                                  ClientEmail=r.ClientEmail,
                                  ClientBCC=r.ClientBcc,
                                  ClientCC=r.ClientCc
                              }).Distinct().ToList();
                    // A client or family with several contracts produces one projected row per
                    // contract. ListComparer decides which of these rows count as equal and
                    // collapses them.
                    CR = CR.Distinct(new ListComparer()).ToList();
                    return CR;
                }
            }
            catch (Exception ex)
            {
                // Only InnerException is appended. When it is null, string concatenation leaves
                // just the prefix text. The bare throw then rethrows with the original stack
                // trace.
                File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), "Exception Details." + ex.InnerException);
                throw;
            }
        }

        /// <summary>
        /// Codes in clientID are family codes when FamilyWise is set, and client codes otherwise.
        /// OptOutlag true keeps only opted-out contracts, and false keeps only contracts that are
        /// not opted out. The result always has three entries in this order: the selected-client
        /// file, the firm-number-1 file, and the file of every kept row. An entry is an empty
        /// string when its subset had no rows.
        /// </summary>
        [OperationContract]
        public List<string> generateReport(List<string> clientID, string Path,bool FamilyWise,bool OptOutlag)
        {
            // The path is logged as received, before DataFile checks it.
            File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), "PATH - "+Path);
            List<string> PDFPath = new List<string>();
            try
            {

                File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), " CR : List<Model.ClientReport> CR = new List<Model.ClientReport>();" );
                // DataFile throws UnauthorizedAccessException for a path outside the download
                // folder, before any bytes are read. The 'as' cast gives null when the stored
                // object is not a List<Model.Contract>.
                List<Model.Contract> RptInboxlst = Server.Deserialize(File.ReadAllBytes(DataFile(Path))) as List<Model.Contract>;

                // The four branches build the same copy of each contract. They differ only in the
                // Opt_Out value they keep and the code they match against clientID.
                if (FamilyWise && OptOutlag)
                    RptInboxlst = (from r in RptInboxlst
                                   select new Model.Contract
                                   {
                                       // In the copies, ContractFamName becomes "code-name", for
                                       // example "F01" and "ABC" give "F01-ABC", so every output
                                       // file carries the prefixed family name. ContractClientName
                                       // is copied unchanged. This branch keeps opted-out
                                       // contracts whose family code is in clientID.
                                       ContractFamCode = r.ContractFamCode,
                                       ContractFamName = r.ContractFamCode + "-" + r.ContractFamName,
                                       ContractFamGrp = r.ContractFamGrp,
                                       FamEmail = r.FamEmail,
                                       ContractClientCode = r.ContractClientCode,
                                       ContractClientName=r.ContractClientName,
                                       ClientEmail = r.ClientEmail,
                                       ClientBcc=r.ClientBcc,
                                       ClientCc=r.ClientCc,
                                       ClientCode=r.ClientCode,
                                       FirmCode=r.FirmCode,
                                       ContractNumber=r.ContractNumber,
                                       ContractAmount=r.ContractAmount,
                                       ContractBalance=r.ContractBalance,
                                       ContractDate=r.ContractDate,
                                       InterestPayOut =r.InterestPayOut,
                                       InterestPayOutAmount=r.InterestPayOutAmount,
                                       ContractSchemeCode=r.ContractSchemeCode,
                                       ContractScheme=r.ContractScheme,
                                       Days=r.Days,
                                       FirmNumber=r.FirmNumber,
                                       OpenInterestBalance=r.OpenInterestBalance,
                                       Interest=r.Interest,
                                       HLROI=r.HLROI,
                                       LLROI=r.LLROI,
                                       NetReturn=r.NetReturn,
                                       ROI=r.ROI,
                                       ToEmail=r.ToEmail,
                                       Opt_Out = r.Opt_Out,
                                      
                                   }).Where(x => x.Opt_Out == true && clientID.Contains(x.ContractFamCode)).ToList();
                else if (FamilyWise && !OptOutlag)
                    RptInboxlst = (from r in RptInboxlst
                                   select new Model.Contract
                                   {
                                       // This branch keeps contracts that are not opted out and
                                       // whose family code is in clientID.
                                       ContractFamCode = r.ContractFamCode,
                                       ContractFamName = r.ContractFamCode + "-" + r.ContractFamName,
                                       ContractFamGrp = r.ContractFamGrp,
                                       FamEmail = r.FamEmail,
                                       ContractClientCode = r.ContractClientCode,
                                       ContractClientName = r.ContractClientName,
                                       ClientEmail = r.ClientEmail,
                                       ClientBcc = r.ClientBcc,
                                       ClientCc = r.ClientCc,
                                       ClientCode = r.ClientCode,
                                       FirmCode = r.FirmCode,
                                       ContractNumber = r.ContractNumber,
                                       ContractAmount = r.ContractAmount,
                                       ContractBalance = r.ContractBalance,
                                       ContractDate = r.ContractDate,
                                       InterestPayOut = r.InterestPayOut,
                                       InterestPayOutAmount = r.InterestPayOutAmount,
                                       ContractSchemeCode = r.ContractSchemeCode,
                                       ContractScheme = r.ContractScheme,
                                       Days = r.Days,
                                       FirmNumber = r.FirmNumber,
                                       OpenInterestBalance = r.OpenInterestBalance,
                                       Interest = r.Interest,
                                       HLROI = r.HLROI,
                                       LLROI = r.LLROI,
                                       NetReturn = r.NetReturn,
                                       ROI = r.ROI,
                                       ToEmail = r.ToEmail,
                                       Opt_Out = r.Opt_Out,
                                   }).Where(x => x.Opt_Out == false && clientID.Contains(x.ContractFamCode)).ToList();
                else if (!FamilyWise && OptOutlag)
                    RptInboxlst = (from r in RptInboxlst
                                   select new Model.Contract
                                   {
                                       // This branch keeps opted-out contracts whose client code
                                       // is in clientID.
                                       ContractFamCode = r.ContractFamCode,
                                       ContractFamName = r.ContractFamCode + "-" + r.ContractFamName,
                                       ContractFamGrp = r.ContractFamGrp,
                                       FamEmail = r.FamEmail,
                                       ContractClientCode = r.ContractClientCode,
                                       ContractClientName = r.ContractClientName,
                                       ClientEmail = r.ClientEmail,
                                       ClientBcc = r.ClientBcc,
                                       ClientCc = r.ClientCc,
                                       ClientCode = r.ClientCode,
                                       FirmCode = r.FirmCode,
                                       ContractNumber = r.ContractNumber,
                                       ContractAmount = r.ContractAmount,
                                       ContractBalance = r.ContractBalance,
                                       ContractDate = r.ContractDate,
                                       InterestPayOut = r.InterestPayOut,
                                       InterestPayOutAmount = r.InterestPayOutAmount,
                                       ContractSchemeCode = r.ContractSchemeCode,
                                       ContractScheme = r.ContractScheme,
                                       Days = r.Days,
                                       FirmNumber = r.FirmNumber,
                                       OpenInterestBalance = r.OpenInterestBalance,
                                       Interest = r.Interest,
                                       HLROI = r.HLROI,
                                       LLROI = r.LLROI,
                                       NetReturn = r.NetReturn,
                                       ROI = r.ROI,
                                       ToEmail = r.ToEmail,
                                       Opt_Out = r.Opt_Out,
                                   }).Where(x => x.Opt_Out == true && clientID.Contains(x.ContractClientCode)).ToList();
                else
                    RptInboxlst = (from r in RptInboxlst
                                   select new Model.Contract
                                   {
                                       // This branch covers client-wise selection without the
                                       // opt-out flag. It keeps contracts that are not opted out
                                       // and whose client code is in clientID.
                                       ContractFamCode = r.ContractFamCode,
                                       ContractFamName = r.ContractFamCode + "-" + r.ContractFamName,
                                       ContractFamGrp = r.ContractFamGrp,
                                       FamEmail = r.FamEmail,
                                       ContractClientCode = r.ContractClientCode,
                                       ContractClientName = r.ContractClientName,
                                       ClientEmail = r.ClientEmail,
                                       ClientBcc = r.ClientBcc,
                                       ClientCc = r.ClientCc,
                                       ClientCode = r.ClientCode,
                                       FirmCode = r.FirmCode,
                                       ContractNumber = r.ContractNumber,
                                       ContractAmount = r.ContractAmount,
                                       ContractBalance = r.ContractBalance,
                                       ContractDate = r.ContractDate,
                                       InterestPayOut = r.InterestPayOut,
                                       InterestPayOutAmount = r.InterestPayOutAmount,
                                       ContractSchemeCode = r.ContractSchemeCode,
                                       ContractScheme = r.ContractScheme,
                                       Days = r.Days,
                                       FirmNumber = r.FirmNumber,
                                       OpenInterestBalance = r.OpenInterestBalance,
                                       Interest = r.Interest,
                                       HLROI = r.HLROI,
                                       LLROI = r.LLROI,
                                       NetReturn = r.NetReturn,
                                       ROI = r.ROI,
                                       ToEmail = r.ToEmail,
                                       Opt_Out = r.Opt_Out,
                                   }).Where(x => x.Opt_Out == false && clientID.Contains(x.ContractClientCode)).ToList();

               
                // Rows are matched against clientID on the family code or the client code,
                // following FamilyWise, the same key the branch above used.
                List<Model.Contract> LstClient = (from r in RptInboxlst
                             where clientID.Contains(FamilyWise ? r.ContractFamCode : r.ContractClientCode)
                             select r).ToList();

                // The empty string stays in place when nothing is uploaded, so each result slot
                // keeps its position.
                string CliRptFileName = string.Empty;
                
                if (LstClient.Count > 0)
                    CliRptFileName = BLL.Helpers.FileUpoad.UploadFile(Server.Serialize(LstClient), ".txt");

                // Slot 0 holds the selected-client file.
                PDFPath.Add(CliRptFileName);


                // Rows are kept when BLL.bllBase.Int32 of FirmNumber equals 1.
                List<Model.Contract> LstCompany = (from r in RptInboxlst
                              where BLL.bllBase.Int32(r.FirmNumber) == 1
                              select r).ToList();

                string CompRptFileName = string.Empty;
                if (LstCompany.Count > 0)
                    CompRptFileName = BLL.Helpers.FileUpoad.UploadFile(Server.Serialize(LstCompany), ".txt");

                // Slot 1 holds the firm-number-1 file.
                PDFPath.Add(CompRptFileName);

                string AllRptFileName = string.Empty;

                // AllClt refers to the same list object as RptInboxlst, not a copy.
                List<Model.Contract> AllClt = RptInboxlst;

                if (AllClt.Count > 0)
                    AllRptFileName = BLL.Helpers.FileUpoad.UploadFile(Server.Serialize(AllClt), ".txt");

                // Slot 2 holds the file of all filtered rows.
                PDFPath.Add(AllRptFileName);

                File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), "Client Report File Name - " + CliRptFileName);
                File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), "Compnay Report File Name - " + CompRptFileName);
                File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), "All Report File Name - " + AllRptFileName);

            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is logged before the
                // rethrow.
                File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), "Exception Details." + ex.ToString());
                throw;
            }
            // This line is reached only when no exception was thrown.
            return PDFPath;
        }


        /// <summary>
        /// The statement rows are restricted to the codes in Clients and grouped by FamilyCode. The
        /// first row of each family supplies the recipients and the attachment name. The returned
        /// string is FinYear, which nothing here changes, so callers get an empty string.
        /// </summary>
        [OperationContract]
        public string getStatement(DateTime from_Date, DateTime to_Date, string MailBody, string mailsubject, string Sender, string DataPath,List<string> Clients)
        {
            string FinYear = string.Empty;
            File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), "Statment Started");
            BLL.JobReportBll objJobReport = new BLL.JobReportBll(); 
            List<Model.MonthlyTransectionDetail> CR = new List<Model.MonthlyTransectionDetail>();
            string MailFileName=string.Empty;
            try
            {
                
                // The path is checked by DataFile before reading. The 'as' cast yields null when
                // the file holds another type.
                CR = Server.Deserialize(File.ReadAllBytes(DataFile(DataPath))) as List<MonthlyTransectionDetail>;
                CR = CR.Where(x => Clients.Contains(x.ClientCode)).ToList();
                // The "/" in the custom format is replaced by the current culture's date
                // separator, so the subject text can differ between cultures.
                MailFileName=string.Format("({0}) To ({1})", from_Date.ToString("dd/MM/yyyy"), to_Date.ToString("dd/MM/yyyy"));
                if (CR.Count > 0)
                {
                    // The log line carries only the label text; no count is appended.
                    File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), "Statment Client count - ");
                    // Each distinct family code leads to one mail round.
                    List<string> FamilyList=(from r in CR
                                             select r.FamilyCode).Distinct().ToList();

                    List<Model.MonthlyTransectionDetail> item=new List<Model.MonthlyTransectionDetail>();
                    foreach (string family in FamilyList)
                    {
                        // Every family code came from CR, so item holds at least one row. item[0]
                        // is the row whose client code, addresses and CC/BCC are used for the
                        // whole family.
                        item = CR.Where(x => x.FamilyCode == family).ToList();
                        if (item.Count > 0)
                        {
                            #region Sending Email 
                            ArrayList Attachments = new ArrayList();
                            // The archive path is built from ZipDownloadPath, the download folder
                            // and the first row's ClientCode.
                            var ZipPath=string.Format(ZipDownloadPath, getDownloadPath(), item[0].ClientCode);
                            // Any existing file at that path is deleted, and the path itself is
                            // still listed as the attachment.
                            if (File.Exists(ZipPath))
                                File.Delete(ZipPath);
                            Attachments.Add(ZipPath);

                            // One log record serves both sends for the family. Its fixed values
                            // are "ALL" for book type and exchange, settlement number 0 and status
                            // true, and TradeDate is set to to_Date.
                            Model.EmailLog MailLog = new Model.EmailLog
                            {
                                UserName = currentUser.UserName,
                                Password = currentUser.Password,
                                Datastring = currentUser.DataString,
                                BookTypeCode = "ALL",
                                ClientCode = item[0].ClientCode,
                                EmailDate = DateTime.Now,
                                ExchangeCode = "ALL",
                                TradeDate = to_Date,
                                FirmNumber = currentUser.FirmNumber,
                                JobName = "Statement",
                                SettlementNo = 0,
                                JobType = Model.JobType.Statement.ToString(),
                                Status = true,
                                UserAction = "Send"
                            };
                            BLL.Mailing.MailFactory objMail = new BLL.Mailing.MailFactory();
                            // The client mail goes out only when the trimmed ClientEmail is not
                            // empty. The To, CC and BCC lists are split on ';', so "a;b" yields
                            // two recipients.
                            if (item[0].ClientEmail.Trim() != string.Empty)
                            {
                                MailLog.Recipient = "Client";
                                // The financial-year argument is the text before the first '-' in
                                // currentUser.FinancialYear. A value without '-' is passed whole.
                                objMail.SendEmail(item[0].ClientEmail.Split(';'), Sender, mailsubject, MailBody, (string[])Attachments.ToArray(typeof(string)), MailLog, currentUser.FinancialYear.Split('-')[0].ToString(), item[0].ClientCC.Split(';'), item[0].ClientBCC.Split(';'), false, MailFileName, null, "", null);
                            }
                            // The family check runs independently of the client check, so a family
                            // can receive both mails, or neither when both addresses are blank.
                            if (item[0].FamEmail.Trim() != string.Empty)
                            {
                                MailLog.Recipient = "Family";
                                // The family mail is sent without CC or BCC lists, and the same
                                // MailLog is passed with Recipient changed to "Family".
                                objMail.SendEmail(item[0].FamEmail.Split(';'), Sender, mailsubject, MailBody, (string[])Attachments.ToArray(typeof(string)), MailLog, currentUser.FinancialYear.Split('-')[0].ToString(), null, null, false, MailFileName, null, "", null);
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged before the rethrow.
                File.AppendAllText(string.Format(FlLogGen, AppDomain.CurrentDomain.BaseDirectory), "Exception Details." + ex.Message);
                throw;
            }
            return FinYear;
        }

        /// <summary>A data file the client hands back, refused unless it lies in the download folder, where FileUpoad writes them.</summary>
        private static string DataFile(string tcPath)
        {
            // Both paths go through Path.GetFullPath, so ".." segments are resolved before the
            // case-insensitive prefix test. For example, with a download folder of D:\dl, the
            // input D:\dl\..\x.txt becomes D:\x.txt and is refused.
            if (!Path.GetFullPath(tcPath).StartsWith(Path.GetFullPath(BLL.bllBase.getDownloadPath("", false)), StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name: " + tcPath);
            // The caller's path is returned as given, not its full form.
            return tcPath;
        }
        
    }
}
