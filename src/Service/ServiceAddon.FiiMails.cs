/*
 * Emails trade contract documents for a chosen set of contract numbers, as one WCF operation on
 * the partial ServiceAddon class. SendClientWise loads a serialized list of contracts from a data
 * file and keeps only the requested rows. It then groups them in one of two ways: by client code,
 * or by family code and then by client inside each family. For each group it gathers attachment
 * paths from PDF paths, daily reports and Fii confirmation files, and sends them through
 * MailFactory with an EmailLog describing each send. Afterwards it marks the contracts through
 * JobReportBll. Progress text and per-group errors are appended to Captive.txt in the application
 * base directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Serialization;
using System.IO;
using BLL;
using BLL.Mailing;
using Mails = BLL.Mailing;
using System.Collections;
using System.Web.UI.WebControls;
using System.ServiceModel;
using System.Resources;
using System.Data.OleDb;

namespace FenraTo.Web.Service
{
    public partial class ServiceAddon
    {
        /// <summary>
        /// FamilyWise picks the grouping. mContractsPermits carries the PdfContract, DailyUsReport,
        /// FiiConfirmation and VerticalContract flags, which decide which attachments are built and
        /// which mails go out. The method also writes BuySellSeparate, and in family mode
        /// ExchangeWiseSaperateFile, onto this caller-supplied object. lstFiiFormats is read
        /// whenever FiiConfirmation is set, so callers that set that flag pass a list.
        /// </summary>
        [OperationContract]
        public void SendClientWise(List<string> ContractNos, string Path, bool FamilyWise, bool OptOutlag, DateTime rptDate, Model.ContractsPermits mContractsPermits, string Sender, int XFieldNo, List<Model.FiiFormats> lstFiiFormats = null)
        {
            // y is the part of the user's financial year before the first '-', parsed as an int; a
            // value with no hyphen is parsed whole. It is passed as a number to GetFiiParams and
            // GetFiiConfirmationList and as text to every SendEmail call. A non-numeric prefix
            // throws here, before the try block, so the caller gets a plain exception rather than
            // a FaultException.
            int y = int.Parse(currentUser.FinancialYear.Split('-')[0]);
            // All trace writes go to the same Captive.txt and are appended with no separator
            // between entries. Path is logged as received, before DataFile resolves it.
            File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), "Final" + Path);
            try
            {
                File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), "Before Opt In");
                // DataFile maps Path to the file whose bytes are deserialized. The as cast gives
                // null when the payload is not a List<Model.Contract>; the query below then throws
                // into the outer catch, which logs it and rethrows it as a FaultException.
                List<Model.Contract> lstFii = Server.Deserialize(File.ReadAllBytes(DataFile(Path))) as List<Model.Contract>;


                List<Model.Contract> tmp;

                // Both branches keep only rows whose ContractNo is in ContractNos. The Select runs
                // before the Where, so the nulling side effect reaches every deserialized
                // contract, not only the kept ones. Client mode clears listOfFamilyMembers and
                // family mode clears listOfClientsPresent, and these same objects are shared by
                // every later query. A contract number repeated in ContractNos does not duplicate
                // rows, because Contains only tests membership.
                if (!FamilyWise)
                    tmp = lstFii.Select(T => { T.listOfFamilyMembers = null; return T; }).Where(q => ContractNos.Contains(q.ContractNo)).ToList();
                else
                    tmp = lstFii.Select(T => { T.listOfClientsPresent = null; return T; }).Where(q => ContractNos.Contains(q.ContractNo)).ToList();
                // From here on lstFii holds only the requested contracts, and all grouping below
                // works on this filtered list.
                lstFii = tmp;
                // JobReportBll is created inside each branch and is used only at the end of each
                // client pass, to update the contracts that were mailed.
                JobReportBll mJobReportBll;
                if (!FamilyWise)
                {
                    try
                    {
                        File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), "before Client");
                        mJobReportBll = new JobReportBll();

                        // When none of the requested contract numbers is found, the list is empty,
                        // nothing is mailed and the method returns normally.
                        if (lstFii.Count > 0)
                        {
                            File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), "Before Client");

                            List<List<Model.Contract>> lstLst = new List<List<Model.Contract>>();
                            // The loop below runs once per distinct ClientCode, in first-seen
                            // order; its variable is named family but holds a client code.
                            // Example: rows for clients A, A, B give two passes, A first and then
                            // B.
                            List<string> lstDistFamilyCode = lstFii.Select(T => T.ClientCode).Distinct().ToList();

                            #region Client 

                            foreach (var family in lstDistFamilyCode)
                            {
                                // This try covers one client. An exception while building or
                                // sending for that client is logged and the loop goes on with the
                                // next client. Mails already sent for the failing client stay
                                // sent, and its contracts are not updated.
                                try
                                {
                                    // FUpdate holds this client's rows. FUpdate[0] supplies every
                                    // per-client value below (permissions, addresses, subjects,
                                    // domicile countries, settlement, group and family codes), so
                                    // rows of one client are expected to agree on these.
                                    List<Model.Contract> FUpdate = lstFii.Select(T => { T.listOfFamilyMembers = null; return T; }).Where(q => q.ClientCode == family).ToList();

                                    if (FUpdate.Count > 0)
                                    {
                                        // Attachment buckets for this client. collClientwisePath
                                        // is mailed to the client, collScbwisepath to the SCB
                                        // address and collFamilyPathPdf to the family address.
                                        // collClient_pdfFiles holds the daily report files that
                                        // the buckets share. list and all_f_at are rebuilt for
                                        // each confirmation format.
                                        ArrayList collClientwisePath = new ArrayList();
                                        ArrayList collScbwisepath = new ArrayList();
                                        ArrayList collFamilyPathPdf = new ArrayList();
                                        ArrayList collClient_pdfFiles = new ArrayList();
                                        ArrayList all_f_at = new ArrayList();
                                        ArrayList list = new ArrayList();
                                        string Uk = string.Empty, us = string.Empty;
                                        List<string> lstFileName = new List<string>();
                                        // ZipPath is declared per client, outside the format loop.
                                        // Once one format sets it, every later format of the same
                                        // client also attaches that zip path.
                                        string ZipPath = string.Empty;
                                        Model.FiiXls fii = new Model.FiiXls();
                                        Model.ReplaceParams mReplaceParams = new Model.ReplaceParams();
                                        Model.Permissions clientPermissions = FUpdate[0].Client;
                                        Model.Permissions scbPermissions = FUpdate[0].SCB;
                                        Model.Permissions familyPermissions = FUpdate[0].Family;
                                        Mails.MailFactory mMailFactory1 = new Mails.MailFactory();
                                        // One EmailLog serves every mail to this client. Only
                                        // Recipient, and Segment for confirmations, is changed
                                        // before each send, so values set for one send remain on
                                        // the object for the next.
                                        Model.EmailLog mEmailLog1 = new Model.EmailLog() { UserName = currentUser.UserName, Password = currentUser.Password, Datastring = currentUser.DataString, BookTypeCode = FUpdate[0].GroupCode, ClientCode = FUpdate[0].ClientCode, EmailDate = DateTime.Now, TradeDate = rptDate, ExchangeCode = FUpdate[0].Exchange, FirmNumber = currentUser.FirmNumber, JobName = "Fii", JobType = mContractsPermits.FiiConfirmation ? "Fii Confirmation" : Model.JobType.Standard.ToString(), Status = true, UserAction = "Semi automate", FamilyCode = FUpdate[0].FamilyCode };
                                        int intSerialNumber;
                                        // SettlementNo is filled only when SettlementNumber parses
                                        // as an int; otherwise it keeps its default. The same
                                        // TryParse test later decides whether contracts are
                                        // updated. Because the parse has already succeeded inside
                                        // this block, the ?? "0" fallback is never used.
                                        if (int.TryParse(FUpdate[0].SettlementNumber, out intSerialNumber))
                                        {
                                            mEmailLog1.SettlementNo = int.Parse(FUpdate[0].SettlementNumber ?? "0");
                                        }
                                        if (mContractsPermits.PdfContract)
                                        {
                                            File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), string.Format("{0}", FUpdate[0].cClientdomicilecountry));
                                            // Both PDF paths come from the download folder plus
                                            // the client code; for client C01 they are
                                            // C01scbpdf.pdf and C01familypdf.pdf in that folder.
                                            // Any file already at either path is deleted before
                                            // the path is assigned below.
                                            string ScbDownloadpath = string.Format(@"{0}{1}scbpdf.pdf", getDownloadPath(), FUpdate[0].ClientCode);
                                            if (File.Exists(ScbDownloadpath))
                                                File.Delete(ScbDownloadpath);
                                            File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), string.Format("{0}", FUpdate[0].cClientdomicilecountry));
                                            string familydownloadpath = string.Format(@"{0}{1}familypdf.pdf", getDownloadPath(), FUpdate[0].ClientCode);
                                            if (File.Exists(familydownloadpath))
                                                File.Delete(familydownloadpath);

                                            // Uk follows the client's domicile and us the
                                            // family's. "UK" selects the scb PDF path, "US"
                                            // selects the family PDF path, and any other value
                                            // gives an empty string, which keeps the path out of
                                            // the attachment buckets. Example: client domicile
                                            // "US" with family domicile "UK" gives Uk = family PDF
                                            // path and us = scb PDF path.
                                            Uk = FUpdate[0].cClientdomicilecountry == "UK" ? ScbDownloadpath :
                                                FUpdate[0].cClientdomicilecountry == "US" ? familydownloadpath : string.Empty;

                                            us = FUpdate[0].cFamilydomicilecountry == "UK" ? ScbDownloadpath :
                                                    FUpdate[0].cFamilydomicilecountry == "US" ? familydownloadpath : string.Empty;

                                        }
                                        if (mContractsPermits.DailyUsReport)
                                        {
                                            File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), string.Format("{0}", FUpdate[0].cFamilydomicilecountry));
                                            // Daily reports are generated once per client, and
                                            // only when either domicile is "UK". They cover the
                                            // client's distinct exchange codes, which are
                                            // untrimmed here but trimmed in the family branch.
                                            // Despite its name, lstuniqueFamilies holds exchange
                                            // codes.
                                            if (FUpdate[0].cFamilydomicilecountry == "UK" || FUpdate[0].cClientdomicilecountry == "UK")
                                            {
                                                List<string> lstuniqueFamilies = FUpdate.Select(T => T.Exchange).Distinct().ToList();
                                                File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), "Client Daily");
                                                collClient_pdfFiles = GenerateReports(FUpdate[0].ClientCode, rptDate, lstuniqueFamilies);
                                            }
                                        }

                                        if (mContractsPermits.FiiConfirmation)
                                        {
                                            // spl_fmts and exchange are declared outside the
                                            // format loop. A format whose GetFiiParams gives null
                                            // or no tables therefore reuses the previous format's
                                            // values. For the first format the starting values are
                                            // "" and true, and "" falls to the default case.
                                            string spl_fmts = string.Empty;
                                            bool exchange = true;
                                            // Segment holds the distinct format strings configured
                                            // for this client in lstFiiFormats. Each one becomes a
                                            // pass of the loop below and is parsed as an int, so
                                            // every format string must be numeric.
                                            var Segment = lstFiiFormats.Where(f => f.ClientCode == FUpdate[0].ClientCode).Select(f => f.Formats).Distinct().ToList();

                                            // lstFmt holds this client's requested contract
                                            // numbers, trimmed. It limits which contracts the
                                            // confirmation files cover and is also passed to
                                            // SendEmail.
                                            List<string> lstFmt = FUpdate.Where(q => ContractNos.Contains(q.ContractNo)).Select(T => T.ContractNo.Trim()).ToList();
                                            if (lstFmt.Count > 0)
                                            {
                                                foreach (var item in Segment)
                                                {
                                                    // list and all_f_at are replaced for each format, so
                                                    // each format's mail carries only its own files,
                                                    // plus ZipPath once that is set.
                                                    list = new ArrayList();
                                                    all_f_at = new ArrayList();
                                                    if (!string.IsNullOrWhiteSpace(item))
                                                    {
                                                        DataSet dsfiiparams = new Mails.MailSending().GetFiiParams(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, FUpdate[0].ClientCode, int.Parse(item), FUpdate[0].segmentFii);
                                                        if (dsfiiparams != null)
                                                        {
                                                            if (dsfiiparams.Tables.Count > 0)
                                                            {
                                                                // The three settings come from the first row of the
                                                                // first table. BuySellSeparate and ExchangeWiseFile
                                                                // are stored as integers, so "0" becomes false and
                                                                // any other integer true. BuySellSeparate is written
                                                                // onto the caller's mContractsPermits, so the value
                                                                // carries into later formats and clients until it is
                                                                // read again.
                                                                mContractsPermits.BuySellSeparate = Convert.ToBoolean(int.Parse(Convert.ToString(dsfiiparams.Tables[0].Rows[0]["BuySellSeparate"])));
                                                                spl_fmts = Convert.ToString(dsfiiparams.Tables[0].Rows[0]["SplFmts"]);
                                                                exchange = Convert.ToBoolean(int.Parse(Convert.ToString(dsfiiparams.Tables[0].Rows[0]["ExchangeWiseFile"])));
                                                            }
                                                        }

                                                        // These are the placeholder values for the
                                                        // confirmation templates. Exchange starts as "ALL"
                                                        // and is replaced per exchange only in the
                                                        // EXCHANGEPDF case. TransactionDate is formatted
                                                        // day-month-year, and NextDate comes from a separate
                                                        // GetNextTradeDate call.
                                                        mReplaceParams = new Model.ReplaceParams() { BookType = FUpdate[0].GroupCode, ClientCode = FUpdate[0].ClientCode, ClientName = FUpdate[0].ClientName, Exchange = "ALL", FamilyCode = FUpdate[0].FamilyCode, FamilyName = FUpdate[0].FamilyName, Segment = FUpdate[0].segmentFii, TransactionDate = rptDate.ToString("dd-MM-yyyy"), UnderScore = "_", Settlement = FUpdate[0].SettlementNumber, Telephone = FUpdate[0].ClientTelephone, Fax = FUpdate[0].ClientFax, Email = FUpdate[0].ClientEmailID, NextDate = new Mails.MailSending().GetNextTradeDate(rptDate, currentUser) };
                                                        // Format 99 generates no files in client mode. Its
                                                        // pass can still send a mail when ZipPath was set by
                                                        // an earlier format, using the fii left by that
                                                        // format.
                                                        if (int.Parse(item) != 99)
                                                        {
                                                            // SplFmts decides how GetFiiConfirmationList is
                                                            // called. PDF and the default case pass identical
                                                            // arguments, and XLS differs only by passing true as
                                                            // the 13th argument. FTP passes true as the 13th
                                                            // argument, forces the BuySellSeparate argument to
                                                            // true and passes true as the last argument. Every
                                                            // case keeps only the non-blank file names returned.
                                                            // Each call overwrites the out value fii, which
                                                            // supplies the mail address, subject, body and
                                                            // VerticalContract flag used below.
                                                            switch (spl_fmts)
                                                            {
                                                                case "PDF":
                                                                    lstFileName = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item), mReplaceParams, rptDate, out fii, XFieldNo, null, "", false, mContractsPermits.BuySellSeparate, exchange, lstFmt, false);
                                                                    foreach (var fileName in lstFileName)
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(fileName))
                                                                            list.Add(fileName);
                                                                    }
                                                                    break;
                                                                case "XLS":
                                                                    lstFileName = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item), mReplaceParams, rptDate, out fii, XFieldNo, null, "", true, mContractsPermits.BuySellSeparate, exchange, lstFmt, false);
                                                                    foreach (var fileName in lstFileName)
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(fileName))
                                                                            list.Add(fileName);
                                                                    }
                                                                    break;
                                                                case "EXCHANGEPDF":
                                                                    // EXCHANGEPDF calls once per distinct, trimmed,
                                                                    // non-blank exchange of this client, setting both
                                                                    // mReplaceParams.Exchange and the exchange argument
                                                                    // to that code. Files from all these calls go into
                                                                    // one list. fii ends up holding the result of the
                                                                    // last exchange's call, and mReplaceParams keeps
                                                                    // that last code.
                                                                    foreach (var ex in FUpdate.Select(T => T.Exchange.Trim()).Distinct().ToList())
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(ex))
                                                                        {
                                                                            mReplaceParams.Exchange = ex;
                                                                            lstFileName = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item), mReplaceParams, rptDate, out fii, XFieldNo, null, ex, false, mContractsPermits.BuySellSeparate, exchange, lstFmt, false);
                                                                            foreach (var fileName in lstFileName)
                                                                            {
                                                                                if (!string.IsNullOrWhiteSpace(fileName))
                                                                                    list.Add(fileName);
                                                                            }
                                                                        }
                                                                    }
                                                                    break;
                                                                case "FTP":
                                                                    lstFileName = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item), mReplaceParams, rptDate, out fii, XFieldNo, null, "", true, true, exchange, lstFmt, true);
                                                                    foreach (var fileName in lstFileName)
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(fileName))
                                                                            list.Add(fileName);
                                                                    }
                                                                    break;

                                                                default:
                                                                    lstFileName = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item), mReplaceParams, rptDate, out fii, XFieldNo, null, "", false, mContractsPermits.BuySellSeparate, exchange, lstFmt, false);
                                                                    foreach (var fileName in lstFileName)
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(fileName))
                                                                            list.Add(fileName);
                                                                    }
                                                                    break;
                                                            }
                                                        }
                                                        // A zip path is set only when this format produced
                                                        // files and fii reports VerticalContract "Y". It is
                                                        // named from the client code, for example
                                                        // C01contract.zip in the download folder.
                                                        if (fii != null && list.Count > 0)
                                                        {
                                                            if (fii.VerticalContract.Equals("Y"))
                                                            {
                                                                ZipPath = string.Format(@"{0}{1}contract.zip", getDownloadPath(), FUpdate[0].ClientCode);
                                                            }
                                                        }
                                                        if (!string.IsNullOrWhiteSpace(ZipPath))
                                                            all_f_at.Add(ZipPath);
                                                        // Attachments are ordered with the zip first, then
                                                        // the generated files in the order they were
                                                        // returned.
                                                        if (list.Count > 0)
                                                            (list.ToArray(typeof(string)) as string[]).Select(l => l).ToList().ForEach(l => { all_f_at.Add(l); });
                                                        // The mail goes to fii.EmailID split on ';' when
                                                        // that has text, otherwise to the first row's family
                                                        // address. Both calls pass true, lstFmt and the
                                                        // format string, which the other sends in this
                                                        // branch do not.
                                                        if (all_f_at.Count > 0)
                                                        {
                                                            mEmailLog1.Recipient = "CaptiveClient";
                                                            mEmailLog1.Segment = FUpdate[0].segmentFii;
                                                            if (!string.IsNullOrWhiteSpace(fii.EmailID))
                                                                mMailFactory1.SendEmail(fii.EmailID.Split(';'), Sender, fii.EmailSubject, fii.EmailBody, all_f_at.ToArray(typeof(string)) as string[], mEmailLog1, y.ToString(), null, null, true, "", lstFmt, item, null);
                                                            else
                                                                mMailFactory1.SendEmail(FUpdate[0].FamilyEmailID.Split(';'), Sender, fii.EmailSubject, fii.EmailBody, all_f_at.ToArray(typeof(string)) as string[], mEmailLog1, y.ToString(), null, null, true, "", lstFmt, item, null);
                                                        }
                                                        if (!string.IsNullOrWhiteSpace(ZipPath))
                                                            collFamilyPathPdf.Add(ZipPath);
                                                        if (list.Count > 0)
                                                            (list.ToArray(typeof(string)) as string[]).Select(l => l).ToList().ForEach(l => { collFamilyPathPdf.Add(l); });
                                                    }
                                                }
                                            }
                                        }
                                        // PDF and daily-report files are routed by permission:
                                        // each party with UkUs == 1 gets its domicile path and,
                                        // when the relevant domicile is "UK", the daily reports.
                                        // Client and family use us and the family domicile; SCB
                                        // uses Uk and the client domicile. Example: family "UK",
                                        // client "US", all permissions 1: client and family get
                                        // the scb PDF plus reports, and SCB gets only the family
                                        // PDF.
                                        if (mContractsPermits.PdfContract || mContractsPermits.DailyUsReport)
                                        {
                                            if (clientPermissions.UkUs == 1)
                                            {
                                                if (!string.IsNullOrWhiteSpace(us))
                                                    collClientwisePath.Add(us);
                                                if (FUpdate[0].cFamilydomicilecountry == "UK")
                                                    (collClient_pdfFiles.ToArray(typeof(string)) as string[]).Select(l => l).ToList().ForEach(l => { collClientwisePath.Add(l); });
                                            }

                                            if (scbPermissions.UkUs == 1)
                                            {
                                                if (!string.IsNullOrWhiteSpace(Uk))
                                                    collScbwisepath.Add(Uk);
                                                if (FUpdate[0].cClientdomicilecountry == "UK")
                                                    (collClient_pdfFiles.ToArray(typeof(string)) as string[]).Select(l => l).ToList().ForEach(l => { collScbwisepath.Add(l); });
                                            }

                                            if (familyPermissions.UkUs == 1)
                                            {
                                                if (!string.IsNullOrWhiteSpace(us))
                                                    collFamilyPathPdf.Add(us);
                                                if (FUpdate[0].cFamilydomicilecountry == "UK")
                                                    (collClient_pdfFiles.ToArray(typeof(string)) as string[]).Select(l => l).ToList().ForEach(l => { collFamilyPathPdf.Add(l); });
                                            }
                                        }
                                        // The client mail goes to ClientEmailID with CC and BCC,
                                        // using the first row's Family subject and body fields.
                                        // With PdfContract set, it passes one log copy for each
                                        // entry of the full ContractNos list, not only this
                                        // client's contracts; otherwise it passes null.
                                        if (collClientwisePath.Count > 0)
                                        {
                                            mEmailLog1.Recipient = "CaptiveClient";
                                            List<Model.EmailLog> elogList = new List<Model.EmailLog>();
                                            if (mContractsPermits.PdfContract)
                                            {
                                                foreach (string contractNo in ContractNos)
                                                {
                                                    Model.EmailLog objlog = new Model.EmailLog(mEmailLog1);
                                                    objlog.ContractNo = contractNo;
                                                    elogList.Add(objlog);
                                                }
                                            }
                                            else
                                            {
                                                elogList = null;
                                            }
                                            // Address, CC and BCC strings are each split on ';'
                                            // into separate recipients.
                                            mMailFactory1.SendEmail(FUpdate[0].ClientEmailID.Split(';'), Sender, FUpdate[0].FamilyMailSubject, FUpdate[0].FamilyMailBody, collClientwisePath.ToArray(typeof(string)) as string[], mEmailLog1, y.ToString(), FUpdate[0].clientemailCC.Split(';'), FUpdate[0].clientemailbcc.Split(';'), false, "", null, "", elogList);
                                        }

                                        // SCB and family mails are skipped when FiiConfirmation is
                                        // set, so in that mode only the client mail and the
                                        // per-format confirmation mails go out. The SCB Recipient
                                        // label includes the client domicile, for example "Captive
                                        // client sroc-UK".
                                        if (!mContractsPermits.FiiConfirmation)
                                        {
                                            if (collScbwisepath.Count > 0)
                                            {
                                                mEmailLog1.Recipient = string.Format("Captive client sroc-{0}", FUpdate[0].cClientdomicilecountry);
                                                mMailFactory1.SendEmail(FUpdate[0].ScbEmailID.Split(';'), Sender, FUpdate[0].ClientMailSubject, FUpdate[0].ClientMailBody, collScbwisepath.ToArray(typeof(string)) as string[], mEmailLog1, y.ToString(), null, null, false, "", null, "", null);
                                            }
                                            if (collFamilyPathPdf.Count > 0)
                                            {
                                                mEmailLog1.Recipient = "Captivefamily";
                                                mMailFactory1.SendEmail(FUpdate[0].FamilyEmailID.Split(';'), Sender, FUpdate[0].FamilyMailSubject, FUpdate[0].FamilyMailBody, collFamilyPathPdf.ToArray(typeof(string)) as string[], mEmailLog1, y.ToString(), null, null, false, "", null, "", null);
                                            }
                                        }

                                        // Contracts are updated after the mails, and only when the
                                        // first row's SettlementNumber parses as an int. Each row
                                        // with a contract number then has its SettlementNumber and
                                        // ContractNo parsed as ints. The date part of rptDate is
                                        // passed. A non-numeric ContractNo throws into the
                                        // per-client catch, and rows already updated stay updated.
                                        if (mContractsPermits.VerticalContract || mContractsPermits.FiiConfirmation)
                                        {
                                            if (int.TryParse(FUpdate[0].SettlementNumber, out intSerialNumber))
                                            {
                                                // This query also clears listOfClientsPresent on the
                                                // client's rows before they are iterated.
                                                foreach (var item in FUpdate.Select(q => { q.listOfClientsPresent = null; return q; }).Where(x => !string.IsNullOrWhiteSpace(x.ContractNo)).ToList())
                                                {
                                                    mJobReportBll.updateContract(currentUser, item.Exchange, item.GroupCode, int.Parse(item.SettlementNumber), item.ClientCode, rptDate.Date, int.Parse(item.ContractNo));
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Only the exception message and fixed labels are logged; the
                                    // client code itself is not written.
                                    File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), "Error In Client :: " + ex.Message + "family code::");
                                }
                            }

                            #endregion

                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors outside the per-client try, such as when creating JobReportBll,
                        // become a FaultException here. The outer catch then logs that exception
                        // and wraps it again with the same message.
                        throw new FaultException(ex.Message);
                    }
                }
                else
                {
                    // The family branch starts here. The subject and body holders live outside the
                    // family loop, so they keep the last values assigned by any client. A family
                    // with no "UK" or "US" client therefore reuses values from an earlier family.
                    string ClientSubject = string.Empty;
                    string ClientBODY = ClientSubject, FamilySubject = ClientSubject, FamilyBODY = ClientSubject;
                    File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), "before Opt Out");
                    mJobReportBll = new JobReportBll();
                    Mails.MailFactory mMailFactory = new Mails.MailFactory();

                    Model.EmailLog mEmailLog = new Model.EmailLog();

                    // Family mode sets these two flags on the caller's object before any family is
                    // processed. BuySellSeparate is then overwritten for each confirmation format
                    // that has parameters.
                    mContractsPermits.BuySellSeparate = true;
                    mContractsPermits.ExchangeWiseSaperateFile = false;
                    // The loop below runs once per distinct FamilyCode among the requested
                    // contracts, in first-seen order.
                    List<string> lstcode = lstFii.Select(T => T.FamilyCode).Distinct().ToList();

                    if (lstFii.Count > 0)
                    {
                        foreach (var family in lstcode)
                        {
                            // These are per-family accumulators. collSroc and collTmp collect SCB
                            // attachments from "UK" and "US" domicile clients, collFamilywisepath
                            // collects family attachments, and collCaptive with lstCaptiveFiles
                            // collects the family confirmation bundle. They fill across all
                            // clients of the family and are mailed once after the client loop.
                            ArrayList collSroc = new ArrayList();
                            ArrayList collTmp = new ArrayList();
                            string Cust_uk = string.Empty, Cust_Us = string.Empty;
                            ArrayList collFamilywisepath = new ArrayList();
                            Model.Contract mContract = new Model.Contract();
                            ArrayList collCaptive = new ArrayList();
                            List<string> lstCaptiveFiles = new List<string>();
                            string FamilyMailBody = string.Empty, FamilyMailSubject = string.Empty, FamilyEmailID = string.Empty, FamilyZipPath = string.Empty;
                            List<Model.FiiUpdate> lstFiiUpdate = new List<Model.FiiUpdate>();
                            File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), "before Opt Out-1");

                            List<string> lstClientCode = new List<string>();
                            // lstFiiUpdate gets one entry for each requested contract number and
                            // each matching row of this family, in ContractNos order. A contract
                            // number repeated in ContractNos adds its rows twice. These entries
                            // become the per-contract log records of the family confirmation mail.
                            foreach (var contractNo in ContractNos)
                            {
                                List<Model.Contract> lstContract = lstFii.Select(T => { T.listOfFamilyMembers = null; return T; }).Where(q => q.ContractNo == contractNo && q.FamilyCode == family).ToList();
                                foreach (var contract in lstContract)
                                {
                                    lstFiiUpdate.Add(new Model.FiiUpdate() { clientCode = contract.ClientCode, ContractNo = contractNo, Segment = contract.segmentFii });
                                }
                            }
                            // Clients are ordered by sorting rows on ContractNo as strings,
                            // projecting to (ClientCode, FamilyCode) pairs and keeping the first
                            // occurrence of each pair. Clients therefore follow their lowest
                            // contract number. Example: C2 owning "001" and C1 owning "002" gives
                            // C2 first, then C1.
                            lstFii.OrderBy(T => T.ContractNo).Select(T => new { T.ClientCode, T.FamilyCode }).Where(q => q.FamilyCode == family).Distinct().ToList().ForEach(q => lstClientCode.Add(q.ClientCode));

                            foreach (var clientCode in lstClientCode)
                            {
                                try
                                {
                                    // FUpdate takes every row of this client code without checking
                                    // family code, so a client shared by two families brings all
                                    // its rows into each family's pass.
                                    List<Model.Contract> FUpdate = lstFii.Select(T => { T.listOfFamilyMembers = null; return T; }).Where(x => x.ClientCode == clientCode).ToList();
                                    if (FUpdate.Count > 0)
                                    {
                                        ArrayList collClientwisePath = new ArrayList();
                                        ArrayList family_pdfFiles = new ArrayList();
                                        // mContract ends up as the last client processed. After
                                        // the loop it supplies the family address, subject and
                                        // body for the family-level mails.
                                        mContract = FUpdate[0];
                                        string Uk = string.Empty, Us = string.Empty;
                                        List<string> lstFileName = new List<string>();
                                        string ZipPath = string.Empty;
                                        Model.FiiXls fii = new Model.FiiXls();
                                        Model.ReplaceParams mReplaceParams = null;
                                        Model.Permissions clientPermissions = FUpdate[0].Client;
                                        Model.Permissions scbPermissions = FUpdate[0].SCB;
                                        Model.Permissions familyPermissions = FUpdate[0].Family;

                                        // Each client's EmailLog replaces the outer mEmailLog. The
                                        // family-level sends after the client loop therefore carry
                                        // the last client's log values, with only Recipient
                                        // changed.
                                        mEmailLog = new Model.EmailLog() { UserName = currentUser.UserName, Password = currentUser.Password, Datastring = currentUser.DataString, BookTypeCode = FUpdate[0].GroupCode, ClientCode = FUpdate[0].ClientCode, EmailDate = DateTime.Now, TradeDate = rptDate, ExchangeCode = FUpdate[0].Exchange, FirmNumber = currentUser.FirmNumber, JobName = "Fii", JobType = mContractsPermits.FiiConfirmation ? "Fii Confirmation" : Model.JobType.Standard.ToString(), Status = true, UserAction = "Semi automate", FamilyCode = FUpdate[0].FamilyCode };
                                        int intSerialNumber = 0;
                                        if (int.TryParse(FUpdate[0].SettlementNumber, out intSerialNumber))
                                        {
                                            mEmailLog.SettlementNo = int.Parse(FUpdate[0].SettlementNumber ?? "0");
                                        }
                                        // A "UK" client's ClientMailSubject and ClientMailBody
                                        // become the subject and body of the SCB UK mail. A "US"
                                        // client's become those of the SCB US mail, through the
                                        // Family-named holders.
                                        if (FUpdate[0].cClientdomicilecountry == "UK")
                                        {
                                            ClientSubject = FUpdate[0].ClientMailSubject;
                                            ClientBODY = FUpdate[0].ClientMailBody;
                                        }

                                        else if (FUpdate[0].cClientdomicilecountry == "US")
                                        {
                                            FamilySubject = FUpdate[0].ClientMailSubject;
                                            FamilyBODY = FUpdate[0].ClientMailBody;
                                        }
                                        // The PDF paths are chosen by the same domicile rule as in
                                        // the client branch: Uk from the client domicile, Us from
                                        // the family domicile, with an empty string for any other
                                        // country.
                                        if (mContractsPermits.PdfContract)
                                        {
                                            File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), string.Format("{0}", FUpdate[0].cClientdomicilecountry));
                                            string ScbDownloadpath = string.Format(@"{0}{1}scbpdf.pdf", getDownloadPath(), FUpdate[0].ClientCode);
                                            if (File.Exists(ScbDownloadpath))
                                                File.Delete(ScbDownloadpath);
                                            File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), string.Format("{0}", FUpdate[0].cClientdomicilecountry));
                                            string familydownloadpath = string.Format(@"{0}{1}familypdf.pdf", getDownloadPath(), FUpdate[0].ClientCode);
                                            if (File.Exists(familydownloadpath))
                                                File.Delete(familydownloadpath);

                                            Uk = FUpdate[0].cClientdomicilecountry == "UK" ? ScbDownloadpath :
                                                FUpdate[0].cClientdomicilecountry == "US" ? familydownloadpath : string.Empty;
                                            Us = FUpdate[0].cFamilydomicilecountry == "UK" ? ScbDownloadpath :
                                                FUpdate[0].cFamilydomicilecountry == "US" ? familydownloadpath : string.Empty;
                                        }
                                        if (mContractsPermits.DailyUsReport)
                                        {
                                            File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), string.Format("{0}", FUpdate[0].cFamilydomicilecountry));
                                            if (FUpdate[0].cFamilydomicilecountry == "UK" || FUpdate[0].cClientdomicilecountry == "UK")
                                            {
                                                // Exchange codes are trimmed here before the daily
                                                // reports are generated for this client.
                                                List<string> lstuniqueFamilies = FUpdate.Select(T => T.Exchange.Trim()).Distinct().ToList();
                                                File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), "Client Daily");
                                                family_pdfFiles = GenerateReports(FUpdate[0].ClientCode, rptDate, lstuniqueFamilies);
                                            }
                                        }
                                        if (mContractsPermits.FiiConfirmation)
                                        {
                                            List<string> lstFormats = lstFiiFormats.Where(f => f.ClientCode == mContract.ClientCode).Select(f => f.Formats).Distinct().ToList();
                                            List<string> lstFmt = FUpdate.Where(q => ContractNos.Contains(q.ContractNo)).Select(T => T.ContractNo.Trim()).ToList();

                                            foreach (var item1 in lstFormats)
                                            {
                                                // Unlike the client branch, all_f_at, exchange,
                                                // spl_fmts and list are fresh for each format. A
                                                // format with no parameters therefore takes the
                                                // default case with exchange true. ZipPath is still
                                                // per client.
                                                ArrayList all_f_at = new ArrayList();
                                                bool exchange = true;
                                                string spl_fmts = string.Empty;
                                                ArrayList list = new ArrayList();

                                                if (!string.IsNullOrWhiteSpace(item1))
                                                {
                                                    DataSet dsfiiparams = new Mails.MailSending().GetFiiParams(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, FUpdate[0].ClientCode, int.Parse(item1), FUpdate[0].segmentFii);

                                                    if (dsfiiparams != null)
                                                    {
                                                        if (dsfiiparams.Tables.Count > 0)
                                                        {
                                                            mContractsPermits.BuySellSeparate = Convert.ToBoolean(int.Parse(Convert.ToString(dsfiiparams.Tables[0].Rows[0]["BuySellSeparate"])));
                                                            spl_fmts = Convert.ToString(dsfiiparams.Tables[0].Rows[0]["SplFmts"]);
                                                            exchange = Convert.ToBoolean(int.Parse(Convert.ToString(dsfiiparams.Tables[0].Rows[0]["ExchangeWiseFile"])));
                                                        }
                                                    }

                                                    // Same placeholder values as in the client branch,
                                                    // rebuilt for each format; EXCHANGEPDF again
                                                    // overwrites Exchange per call.
                                                    mReplaceParams = new Model.ReplaceParams() { BookType = FUpdate[0].GroupCode, ClientCode = FUpdate[0].ClientCode, ClientName = FUpdate[0].ClientName, Exchange = "ALL", FamilyCode = FUpdate[0].FamilyCode, FamilyName = FUpdate[0].FamilyName, Segment = FUpdate[0].segmentFii, TransactionDate = rptDate.ToString("dd-MM-yyyy"), UnderScore = "_", Settlement = FUpdate[0].SettlementNumber, Telephone = FUpdate[0].ClientTelephone, Fax = FUpdate[0].ClientFax, Email = FUpdate[0].ClientEmailID, NextDate = new Mails.MailSending().GetNextTradeDate(rptDate, currentUser) };

                                                    if (int.Parse(item1) != 99)
                                                    {

                                                        // The cases are mapped to GetFiiConfirmationList
                                                        // arguments exactly as in the client branch. The
                                                        // files go into this format's list for the
                                                        // per-client mail.
                                                        switch (spl_fmts)
                                                        {
                                                            case "PDF":
                                                                lstFileName = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item1), mReplaceParams, rptDate, out fii, XFieldNo, null, "", false, mContractsPermits.BuySellSeparate, exchange, lstFmt, false);
                                                                foreach (var fileName in lstFileName)
                                                                {
                                                                    if (!string.IsNullOrWhiteSpace(fileName))
                                                                        list.Add(fileName);
                                                                }
                                                                break;
                                                            case "XLS":
                                                                lstFileName = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item1), mReplaceParams, rptDate, out fii, XFieldNo, null, "", true, mContractsPermits.BuySellSeparate, exchange, lstFmt, false);
                                                                foreach (var fileName in lstFileName)
                                                                {
                                                                    if (!string.IsNullOrWhiteSpace(fileName))
                                                                        list.Add(fileName);
                                                                }
                                                                break;
                                                            case "EXCHANGEPDF":
                                                                foreach (var ex in FUpdate.Select(T => T.Exchange.Trim()).Distinct().ToList())
                                                                {
                                                                    if (!string.IsNullOrWhiteSpace(ex))
                                                                    {
                                                                        mReplaceParams.Exchange = ex;
                                                                        lstFileName = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item1), mReplaceParams, rptDate, out fii, XFieldNo, null, ex, false, mContractsPermits.BuySellSeparate, exchange, lstFmt, false);
                                                                        foreach (var fileName in lstFileName)
                                                                        {
                                                                            if (!string.IsNullOrWhiteSpace(fileName))
                                                                                list.Add(fileName);
                                                                        }
                                                                    }
                                                                }
                                                                break;
                                                            case "FTP":
                                                                lstFileName = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item1), mReplaceParams, rptDate, out fii, XFieldNo, null, "", true, true, exchange, lstFmt, true);
                                                                foreach (var fileName in lstFileName)
                                                                {
                                                                    if (!string.IsNullOrWhiteSpace(fileName))
                                                                        list.Add(fileName);
                                                                }
                                                                break;
                                                            default:
                                                                lstFileName = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item1), mReplaceParams, rptDate, out fii, XFieldNo, null, "", false, mContractsPermits.BuySellSeparate, exchange, lstFmt, false);
                                                                foreach (var fileName in lstFileName)
                                                                {
                                                                    if (!string.IsNullOrWhiteSpace(fileName))
                                                                        list.Add(fileName);
                                                                }
                                                                break;
                                                        }
                                                    }

                                                    // Format 99 builds one family-wide bundle covering
                                                    // all of the family's trimmed client codes and its
                                                    // requested contracts, with files collected into
                                                    // collCaptive. The lstCaptiveFiles.Count == 0 guard
                                                    // lets the first client whose formats include 99 and
                                                    // whose call returns files build it once. A call
                                                    // that returns nothing leaves the guard open for the
                                                    // next such client.
                                                    if (int.Parse(item1) == 99)
                                                    {
                                                        List<string> lstCaptiveContracts = lstFii.Where(q => q.FamilyCode == family && ContractNos.Contains(q.ContractNo)).Select(T => T.ContractNo.Trim()).ToList();
                                                        if (lstCaptiveFiles.Count == 0)
                                                        {
                                                            switch (spl_fmts)
                                                            {
                                                                case "PDF":
                                                                    lstCaptiveFiles = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item1), mReplaceParams, rptDate, out fii, XFieldNo, lstFii.Where(x => x.FamilyCode == family).Select(x => x.ClientCode.Trim()).Distinct().ToList(), "", false, mContractsPermits.BuySellSeparate, exchange, lstCaptiveContracts, false);
                                                                    foreach (var fileName in lstCaptiveFiles)
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(fileName))
                                                                            collCaptive.Add(fileName);
                                                                    }
                                                                    break;
                                                                case "XLS":
                                                                    lstCaptiveFiles = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item1), mReplaceParams, rptDate, out fii, XFieldNo, lstFii.Where(x => x.FamilyCode == family).Select(x => x.ClientCode.Trim()).Distinct().ToList(), "", true, mContractsPermits.BuySellSeparate, exchange, lstCaptiveContracts, false);
                                                                    foreach (var fileName in lstCaptiveFiles)
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(fileName))
                                                                            collCaptive.Add(fileName);
                                                                    }
                                                                    break;
                                                                case "EXCHANGEPDF":
                                                                    foreach (var ex in lstFii.Where(x => x.FamilyCode == family).Select(T => T.Exchange.Trim()).Distinct().ToList())
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(ex))
                                                                        {
                                                                            mReplaceParams.Exchange = ex;
                                                                            lstCaptiveFiles = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item1), mReplaceParams, rptDate, out fii, XFieldNo, lstFii.Where(x => x.FamilyCode == family).Select(x => x.ClientCode.Trim()).Distinct().ToList(), ex, false, mContractsPermits.BuySellSeparate, exchange, lstCaptiveContracts, false);
                                                                            foreach (var fileName in lstCaptiveFiles)
                                                                            {
                                                                                if (!string.IsNullOrWhiteSpace(fileName))
                                                                                    collCaptive.Add(fileName);
                                                                            }
                                                                        }
                                                                    }
                                                                    break;
                                                                case "FTP":
                                                                    // The FTP case here uses the per-client arguments
                                                                    // and the per-client list. Its files are not mailed
                                                                    // per client, because that send skips format 99.
                                                                    lstFileName = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item1), mReplaceParams, rptDate, out fii, XFieldNo, null, "", true, true, exchange, lstFmt, true);
                                                                    foreach (var fileName in lstFileName)
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(fileName))
                                                                            list.Add(fileName);
                                                                    }
                                                                    break;
                                                                default:
                                                                    lstCaptiveFiles = GetFiiConfirmationList(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, y, int.Parse(item1), mReplaceParams, rptDate, out fii, XFieldNo, lstFii.Where(x => x.FamilyCode == family).Select(x => x.ClientCode.Trim()).Distinct().ToList(), "", false, mContractsPermits.BuySellSeparate, exchange, lstCaptiveContracts, false);
                                                                    foreach (var fileName in lstCaptiveFiles)
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(fileName))
                                                                            collCaptive.Add(fileName);
                                                                    }
                                                                    break;
                                                            }

                                                            // The family zip path is named from the family code,
                                                            // for example F01contract.zip. It is added when the
                                                            // bundle has files and VerticalContract is "Y". The
                                                            // subject, body and address are then taken from this
                                                            // call's fii even when no files came back.
                                                            if (lstCaptiveFiles.Count > 0 && fii != null && fii.VerticalContract.Equals("Y"))
                                                            {
                                                                FamilyZipPath = string.Format(@"{0}{1}contract.zip", getDownloadPath(), FUpdate[0].FamilyCode);
                                                                collCaptive.Add(FamilyZipPath);
                                                            }
                                                            FamilyMailSubject = fii.EmailSubject;
                                                            FamilyMailBody = fii.EmailBody;
                                                            FamilyEmailID = fii.EmailID;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Files from formats other than 99 go into the
                                                        // family bundle collCaptive as well as into this
                                                        // client's own confirmation mail.
                                                        if (list.Count > 0)
                                                            (list.ToArray(typeof(string)) as string[]).Select(l => l).ToList().ForEach(l => { collCaptive.Add(l); });
                                                    }

                                                    if (fii != null && list.Count > 0)
                                                    {
                                                        if (fii.VerticalContract.Equals("Y"))
                                                        {
                                                            ZipPath = string.Format(@"{0}{1}contract.zip", getDownloadPath(), FUpdate[0].ClientCode);
                                                        }
                                                    }
                                                    if (!string.IsNullOrWhiteSpace(ZipPath))
                                                        all_f_at.Add(ZipPath);
                                                    if (list.Count > 0)
                                                        (list.ToArray(typeof(string)) as string[]).Select(l => l).ToList().ForEach(l => { all_f_at.Add(l); });
                                                    // This per-client confirmation mail covers formats
                                                    // other than 99. The fallback send to the family
                                                    // address passes null and "" where the first call
                                                    // passes lstFmt and the format string.
                                                    if (all_f_at.Count > 0 && int.Parse(item1) != 99)
                                                    {
                                                        mEmailLog.Recipient = "CaptiveClient";
                                                        if (!string.IsNullOrWhiteSpace(fii.EmailID))
                                                            mMailFactory.SendEmail(fii.EmailID.Split(';'), Sender, fii.EmailSubject, fii.EmailBody, all_f_at.ToArray(typeof(string)) as string[], mEmailLog, y.ToString(), null, null, true, "", lstFmt, item1, null);
                                                        else
                                                            mMailFactory.SendEmail(FUpdate[0].FamilyEmailID.Split(';'), Sender, fii.EmailSubject, fii.EmailBody, all_f_at.ToArray(typeof(string)) as string[], mEmailLog, y.ToString(), null, null, true, "", null, "", null);
                                                    }
                                                }
                                            }
                                            // The per-client zip path is added to the family
                                            // bundle once, after all of this client's formats.
                                            if (!string.IsNullOrWhiteSpace(ZipPath))
                                                collCaptive.Add(ZipPath);
                                        }
                                        if (mContractsPermits.PdfContract || mContractsPermits.DailyUsReport)
                                        {
                                            if (clientPermissions.UkUs == 1)
                                            {
                                                if (!string.IsNullOrWhiteSpace(Us))
                                                    collClientwisePath.Add(Us);
                                                if (FUpdate[0].cFamilydomicilecountry == "UK")
                                                    (family_pdfFiles.ToArray(typeof(string)) as string[]).Select(l => l).ToList().ForEach(l => { collClientwisePath.Add(l); });
                                            }
                                            // SCB routing in family mode depends on client
                                            // domicile. A "UK" client adds Uk and the report files
                                            // to collSroc and sets Cust_uk. A "US" client adds
                                            // only Uk to collTmp and sets Cust_Us. Later clients
                                            // overwrite the address, so each SCB mail goes to the
                                            // last such client's address and carries every such
                                            // client's files.
                                            if (scbPermissions.UkUs == 1 && FUpdate[0].cClientdomicilecountry == "UK")
                                            {
                                                if (!string.IsNullOrWhiteSpace(Uk))
                                                {
                                                    collSroc.Add(Uk);
                                                    Cust_uk = FUpdate[0].ScbEmailID;
                                                }
                                                (family_pdfFiles.ToArray(typeof(string)) as string[]).Select(l => l).ToList().ForEach(l => { collSroc.Add(l); });
                                            }
                                            else if (scbPermissions.UkUs == 1 && FUpdate[0].cClientdomicilecountry == "US")
                                            {
                                                if (!string.IsNullOrWhiteSpace(Uk))
                                                {
                                                    collTmp.Add(Uk);
                                                    Cust_Us = FUpdate[0].ScbEmailID;
                                                }
                                            }
                                            if (familyPermissions.UkUs == 1)
                                            {
                                                if (!string.IsNullOrWhiteSpace(Us))
                                                    collFamilywisepath.Add(Us);
                                                if (FUpdate[0].cFamilydomicilecountry == "UK")
                                                    (family_pdfFiles.ToArray(typeof(string)) as string[]).Select(l => l).ToList().ForEach(l => { collFamilywisepath.Add(l); });
                                            }
                                        }
                                        if (collClientwisePath.Count > 0)
                                        {
                                            mEmailLog.Recipient = "CaptiveClient";
                                            List<Model.EmailLog> elogList = new List<Model.EmailLog>();
                                            if (mContractsPermits.PdfContract)
                                            {
                                                foreach (string contractNo in ContractNos)
                                                {
                                                    Model.EmailLog objlog = new Model.EmailLog(mEmailLog);
                                                    objlog.ContractNo = contractNo;
                                                    elogList.Add(objlog);
                                                }
                                            }
                                            else
                                            {
                                                elogList = null;
                                            }

                                            // The client mail uses the same recipients, subject
                                            // fields and log list rule as in the client branch. It
                                            // is sent once per client inside the family.
                                            mMailFactory.SendEmail(FUpdate[0].ClientEmailID.Split(';'), Sender, FUpdate[0].FamilyMailSubject, FUpdate[0].FamilyMailBody, collClientwisePath.ToArray(typeof(string)) as string[], mEmailLog, y.ToString(), FUpdate[0].clientemailCC.Split(';'), FUpdate[0].clientemailbcc.Split(';'), false, "", null, "", elogList);
                                        }
                                        // The contract update follows the same rule as in the
                                        // client branch, after that client's mails.
                                        if (mContractsPermits.VerticalContract || mContractsPermits.FiiConfirmation)
                                        {
                                            if (int.TryParse(FUpdate[0].SettlementNumber, out intSerialNumber))
                                            {
                                                foreach (var item1 in FUpdate.Select(T => { T.listOfFamilyMembers = null; return T; }).Where(x => !string.IsNullOrWhiteSpace(x.ContractNo)).ToList())
                                                {
                                                    if (!string.IsNullOrWhiteSpace(item1.ContractNo))
                                                        mJobReportBll.updateContract(currentUser, item1.Exchange, item1.GroupCode, int.Parse(item1.SettlementNumber), item1.ClientCode, rptDate.Date, int.Parse(item1.ContractNo));
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), "Error In Client :: " + ex.Message + "family code::");
                                }
                            }

                            // The family confirmation log holds one copy per lstFiiUpdate entry,
                            // with that entry's client and contract, the segment of the first row
                            // carrying that contract number, and FormatNo set to the literal text
                            // "FormatNo". The mail is sent only when lstCaptiveFiles has entries.
                            // Its attachments are lstCaptiveFiles plus FamilyZipPath, not
                            // collCaptive.
                            if (collCaptive.Count > 0 || lstCaptiveFiles.Count > 0)
                            {
                                mEmailLog.Recipient = "Captivefamily";
                                List<Model.EmailLog> elogList = new List<Model.EmailLog>();
                                foreach (var fiiUpdate in lstFiiUpdate)
                                {
                                    Model.EmailLog objlog = new Model.EmailLog(mEmailLog);
                                    objlog.ClientCode = fiiUpdate.clientCode;
                                    objlog.ContractNo = fiiUpdate.ContractNo;
                                    objlog.Segment = lstFii.Where(q => q.ContractNo == fiiUpdate.ContractNo).Select(T => T.segmentFii).FirstOrDefault();
                                    objlog.FormatNo = "FormatNo";
                                    elogList.Add(objlog);
                                }
                                if (lstCaptiveFiles.Count > 0)
                                {
                                    // The address is taken from the format-99 fii first, then from
                                    // the last client's family address. When both are blank, no
                                    // family confirmation mail is sent.
                                    if (!string.IsNullOrWhiteSpace(FamilyEmailID))
                                    {
                                        lstCaptiveFiles.Add(FamilyZipPath);
                                        mMailFactory.SendEmail(FamilyEmailID.Split(';'), Sender, FamilyMailSubject, FamilyMailBody, lstCaptiveFiles.ToArray(), mEmailLog, y.ToString(), null, null, true, "", null, "", elogList);
                                    }
                                    else if (!string.IsNullOrWhiteSpace(mContract.FamilyEmailID))
                                    {
                                        lstCaptiveFiles.Add(FamilyZipPath);
                                        mMailFactory.SendEmail(mContract.FamilyEmailID.Split(';'), Sender, FamilyMailSubject, FamilyMailBody, lstCaptiveFiles.ToArray(), mEmailLog, y.ToString(), null, null, true, "", null, "", elogList);
                                    }
                                }
                            }
                            // These family-level mails go out once per family and only when
                            // FiiConfirmation is not set. Family attachments go to mContract's
                            // family address with its subject and body. The SCB UK and US bundles
                            // go to the saved SCB addresses with the subject and body captured by
                            // domicile.
                            if (!mContractsPermits.FiiConfirmation)
                            {
                                if (collFamilywisepath.Count > 0)
                                {
                                    mEmailLog.Recipient = "Captivefamily";
                                    mMailFactory.SendEmail(mContract.FamilyEmailID.Split(';'), Sender, mContract.FamilyMailSubject, mContract.FamilyMailBody, collFamilywisepath.ToArray(typeof(string)) as string[], mEmailLog, y.ToString(), null, null, false, "", null, "", null);
                                }
                                if (collSroc.Count > 0 && !string.IsNullOrWhiteSpace(Cust_uk))
                                {
                                    mEmailLog.Recipient = string.Format("Captive client sroc-{0}", "UK");
                                    mMailFactory.SendEmail(Cust_uk.Split(';'), Sender, ClientSubject, ClientBODY, collSroc.ToArray(typeof(string)) as string[], mEmailLog, y.ToString(), null, null, false, "", null, "", null);
                                }
                                if (collTmp.Count > 0 && !string.IsNullOrWhiteSpace(Cust_Us))
                                {
                                    mEmailLog.Recipient = string.Format("Captive client sroc-{0}", "US");
                                    mMailFactory.SendEmail(Cust_Us.Split(';'), Sender, FamilySubject, FamilyBODY, collTmp.ToArray(typeof(string)) as string[], mEmailLog, y.ToString(), null, null, false, "", null, "", null);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // This catch handles failures outside the per-client tries, including the
                // FaultException from the client branch. It logs the message and rethrows it as a
                // FaultException with that same message.
                File.AppendAllText(string.Format(@"{0}Captive.txt", AppDomain.CurrentDomain.BaseDirectory), "Main Exception :: " + ex.Message);
                throw new FaultException(ex.Message);
            }
        }
    }
}
