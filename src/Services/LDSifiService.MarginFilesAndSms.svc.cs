/*
 * Exposes JSON GET endpoints that either pull exchange files into the download folder and pass
 * them to business-layer imports, or run a report query and return its result name. Most endpoints
 * first build a modUser from the UserName, Password and DataString settings in web config, plus
 * the caller's financial year and firm number. File endpoints resolve a remote path with
 * QuerySifiData, fetch it with TryDownloadSifi into the download folder, and unpack .zip downloads
 * with DecompressGzip before importing. Every outcome, including exceptions caught by the try
 * blocks, comes back as a string rather than a fault. IsUnderDownloadFolder and DownloadSource
 * check that caller-supplied names resolve inside the download folder.
 */
using System;
using System.IO;
using System.Web;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data.OleDb;
using Model;
using BLL;
using System.ServiceModel.Activation;

namespace FenraTo.Web.Services
{
    public partial class LDSifiService : ILDSifiService
    {
        /// <summary>
        /// Reads the exchange master, keeps only rows whose COPERATION is "y", and for each kept
        /// row queries, downloads, unpacks and imports a snapshot peak margin file. The query and
        /// download use tcExchange and dTransactionDate, not fields of the row. The import takes
        /// the row's OPERATION and CSEGMENTPERMITTED. Failures are gathered rather than stopping
        /// the loop, and the reply puts the error text first, then the import statements.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string Auto_ImportSnapShotPeakMarginFile(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int tnSnapshot)
        {
            // Collects, for each imported file, the import call's returned text followed by the
            // exchange code. Example: two imports returning "A" and "B" for "NSE" give "ANSEBNSE".
            string lcStatement = string.Empty;
            try
            {
                // Credentials come from config, not from the caller. UserName is upper-cased, so a
                // missing UserName setting makes ToUpper throw, which the catch below reports
                // through ErrorStatement.
                modUser loUser = new modUser{UserName= bllBase.WebConfigVal(null, "UserName").ToUpper(), Password = bllBase.WebConfigVal(null, "Password"), DataString = bllBase.WebConfigVal(null, "DataString"), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };
                List<getExchangemaster> getExchangemasterlist;

                // A null result means no master is available, and the method replies with the
                // unauthorized-access text without touching any exchange file.
                clsZipFile loclsZipFile = new bllImportHairCut(loUser).getExchangeMaster();
                if (loclsZipFile != null)
                {
                    // ZipName names a compressed file in the download folder. DecompExecute turns
                    // its bytes back into the master list.
                    getExchangemasterlist = Compressor.DecompExecute<List<getExchangemaster>>(File.ReadAllBytes(bllBase.getDownloadPath("",false) + loclsZipFile.ZipName), "");
                    // The comparison lower-cases COPERATION, so both "Y" and "y" keep a row.
                    getExchangemasterlist = getExchangemasterlist.Where(e => e.COPERATION.ToLower() == "y").ToList();
                }
                else
                    return "Unauthorized Access..! Please try after some time.";
                // This check follows the decompression, so a null list from DecompExecute gets the
                // same reply as a missing master.
                if (getExchangemasterlist == null)
                    return "Unauthorized Access..! Please try after some time.";

                // Any non-empty value here switches the final reply from SuccessfulMessage to the
                // error form.
                string lcStatementError = string.Empty;

                // An empty list after filtering imports nothing and reports DonotExistWebPath.
                if (getExchangemasterlist != null && getExchangemasterlist.Count > 0)
                    foreach (getExchangemaster lo in getExchangemasterlist)
                    {
                        // These are reset for each row, so a path found for one row is not reused
                        // for the next.
                        string _lcErrorMsg = string.Empty;
                        string lcFilePath = string.Empty;

                        // QuerySifiData fills lcFilePath and _lcErrorMsg by reference. The value
                        // left in _lcErrorMsg is then joined with lcFilePath to form the source
                        // path given to TryDownloadSifi.
                        QuerySifiData(Model.TradeLabFileVariables.BodShortPath, tFirmNumber, tcExchange, string.Empty,
                            Convert.ToDateTime(dTransactionDate), ref _lcErrorMsg, ref lcFilePath);

                        // The download is attempted only when the query returned a file path.
                        if (!string.IsNullOrWhiteSpace(lcFilePath))
                        {
                            // Trimmed exchange "NSE" selects NSESnapPeakPath and "BSE" selects
                            // BSESnapPeakPath. Any other code, for example "MCX", falls through to
                            // MCXSXSnapPeakPath.
                            string path = tcExchange.Trim() == "NSE"
                                ? Model.TradeLabFileVariables.NSESnapPeakPath
                                : (tcExchange.Trim() == "BSE" ? Model.TradeLabFileVariables.BSESnapPeakPath :
                                    Model.TradeLabFileVariables.MCXSXSnapPeakPath);
                            // The local target is the same file name inside the download folder.
                            // On a false return only DonotExistWebPath is added, and lcFilePath
                            // keeps its value, so the import block below is still reached.
                            if (!TryDownloadSifi(loUser, tcExchange.Trim(), Path.Combine(_lcErrorMsg, lcFilePath),
                                    bllBase.PathCombine(bllBase.getDownloadPath(), lcFilePath), false, null, path, Model.Statements.ImportIncorrectFilePath, Model.Statements.FTPcredentialsErrorPath))
                                lcStatementError += Model.Statements.DonotExistWebPath;
                            else
                            {
                                // The extension test uses the local target path. DecompressGzip
                                // returns the unpacked file's path, which replaces lcFilePath.
                                if (Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath(), lcFilePath)).ToLower() == ".zip")
                                    lcFilePath = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath(), lcFilePath));

                                // An empty result from unpacking both records the error and, by
                                // clearing lcFilePath, skips this row's import.
                                if (string.IsNullOrWhiteSpace(lcFilePath)) lcStatementError += Model.Statements.DonotExistWebPath;
                            }
                        }
                        // The import receives only the file-name part of lcFilePath, with the
                        // fixed type "SNAPSHOTPEAKMARGIN".
                        if (!string.IsNullOrWhiteSpace(lcFilePath))
                        {
                            clsZipFile loclsZipFile1 = new clsZipFile();
                            // The int snapshot number is widened to long for the import call.
                            long tnSnapshotID = tnSnapshot;
                            lcStatement += new bllImportHairCut(loUser).getImpotSpiceReversal(Path.GetFileName(lcFilePath), "SNAPSHOTPEAKMARGIN",
                                tcExchange, lo.OPERATION, lo.CSEGMENTPERMITTED, tnSnapshotID, Convert.ToDateTime(dTransactionDate), out loclsZipFile1);

                            lcStatement += tcExchange;
                        }

                    }
                else
                    lcStatementError = Model.Statements.DonotExistWebPath;

                // Example: one failed download and one import returning "X" for "BSE" yield
                // DonotExistWebPath + "XBSE". With no error, the reply is SuccessfulMessage +
                // "XBSE".
                if (!string.IsNullOrWhiteSpace(lcStatementError))
                    return lcStatementError + lcStatement;
                else
                    return Model.Statements.SuccessfulMessage + lcStatement;
            }
            catch (Exception e)
            {
                // ErrorStatement is filled with the exception message, a newline and the stack
                // trace, in that order.
                return string.Format(Model.Statements.ErrorStatement, e.Message, Environment.NewLine, e.StackTrace);
            }
        }

        /// <summary>
        /// Fetches two files in sequence, the first with code "MC" and the second with "CM". Only
        /// when both paths are non-empty does it pass them, in that order, to TransferNSEbooktype.
        /// A failure in the first step skips the second step and the transfer.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string Auto_ImportCommonScripMaster(string tFinancialYear, string tFirmNumber, string dTransactionDate)
        {
            try
            {
                modUser loUser = new modUser { UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(), Password = bllBase.WebConfigVal(null, "Password"), DataString = bllBase.WebConfigVal(null, "DataString"), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };
                // lcErrorMsg is shared by both QuerySifiData calls and is used as the directory
                // part of each download source.
                string lcErrorMsg = string.Empty;
                string lcStatement = string.Empty;
                string lcTransferstatement = string.Empty;
                string lcFilePath = string.Empty;
                string lcFilePath1 = string.Empty;
                string lcResult = string.Empty;
                QuerySifiData(Model.TradeLabFileVariables.BodShortPath, tFirmNumber, "MC", string.Empty,
                    Convert.ToDateTime(dTransactionDate), ref lcErrorMsg, ref lcFilePath);

                // This download runs even if the query returned an empty path. Its web path is the
                // literal "CM", and the incorrect-path statement gets "CM" appended.
                if (!TryDownloadSifi(loUser, "MC", Path.Combine(lcErrorMsg, lcFilePath),
                        bllBase.PathCombine(bllBase.getDownloadPath(), lcFilePath), false, null, "CM", Model.Statements.ImportIncorrectFilePath + @"CM", Model.Statements.FTPcredentialsErrorPath))
                    lcStatement += Model.Statements.DonotExistWebPath;
                else
                {
                    if (Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath(), lcFilePath)).ToLower() == ".zip")
                        lcFilePath = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath(), lcFilePath));

                    if (string.IsNullOrWhiteSpace(lcFilePath)) lcStatement += Model.Statements.DonotExistWebPath;
                }

                // The second file is fetched only when the first step appended nothing to
                // lcStatement.
                if (string.IsNullOrWhiteSpace(lcStatement))
                {
                    // Path.Combine with a single argument returns it unchanged, so this passes
                    // BodShortPath as it is.
                    QuerySifiData(Path.Combine(Model.TradeLabFileVariables.BodShortPath), tFirmNumber, "CM", string.Empty,
                        Convert.ToDateTime(dTransactionDate), ref lcErrorMsg, ref lcFilePath1);

                    // When this query returns no path, nothing is appended. lcStatement then stays
                    // empty, the transfer below is skipped, and the reply is SuccessfulMessage
                    // alone.
                    if (!string.IsNullOrWhiteSpace(lcFilePath1))
                    {
                        if (!TryDownloadSifi(loUser, "CM", Path.Combine(lcErrorMsg, lcFilePath1), bllBase.PathCombine(bllBase.getDownloadPath(), lcFilePath1), false, null, Model.TradeLabFileVariables.NSECMNonPopulateScripPath, Model.Statements.ImportIncorrectFilePath, Model.Statements.FTPcredentialsErrorPath))
                            lcStatement += Model.Statements.DonotExistWebPath;
                        else
                        {
                            if (Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath(), lcFilePath1)).ToLower() == ".zip")
                                lcFilePath1 = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath(), lcFilePath1));

                            if (string.IsNullOrWhiteSpace(lcFilePath1)) lcStatement += Model.Statements.DonotExistWebPath;
                        }
                    }
                }

                if (string.IsNullOrWhiteSpace(lcStatement))
                {
                    // TransferNSEbooktype writes its report into lcTransferstatement by reference,
                    // and that report becomes the tail of the reply.
                    if (!string.IsNullOrWhiteSpace(lcFilePath) && !string.IsNullOrWhiteSpace(lcFilePath1))
                        new bllNSEBooktypetransfer(loUser).TransferNSEbooktype(lcFilePath, lcFilePath1, string.Empty, 0, string.Empty, string.Empty, Convert.ToDateTime(dTransactionDate), ref lcTransferstatement);
                    lcResult += lcTransferstatement;
                }
             
                // Any download error is returned together with lcResult, which is empty in that
                // case because the transfer block did not run.
                if (!string.IsNullOrWhiteSpace(lcStatement))
                    return lcStatement + lcResult;
                else
                return Model.Statements.SuccessfulMessage + lcResult;

            }
            catch (Exception e)
            {
                return string.Format(Model.Statements.ErrorStatement, e.Message, Environment.NewLine, e.StackTrace);
            }
        }

        /// <summary>
        /// Imports a provisional SPAN margin file for one exchange. The steps are: check the
        /// caller's file name, find the day's SPAN entries for that exchange, download and unpack
        /// the file, copy the caller's option flags onto the first matching entry, and run
        /// Importspanexchangemargin.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string Auto_ImportProvisionalMarginFiles(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange,
            int tnnewformat, int tnpeakformat, int tnexchangepledgestocks, double tnextraspanmargin, int tnexcludemcxcurpremium, int tnparentbrokermargin, int tnbeneficiarymargincr, int tnscipvarmargin, int tnincludemtmmargin
            , int tningnoresebimtfstocks, int tnonlyapprovedscrip, string tcurladdress, string tcfilename)
        {
            try
            {
                modUser loUser = new modUser { UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(), Password = bllBase.WebConfigVal(null, "Password"), DataString = bllBase.WebConfigVal(null, "DataString"), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                string lcErrorMsg = string.Empty;
                string lcNewFileName = tcfilename;
                // The file name is checked before any database lookup or download. A name that
                // resolves outside the download folder gets DonotExistWebPath.
                if (!IsUnderDownloadFolder(lcNewFileName))
                    return Model.Statements.DonotExistWebPath;
                List<ExchSpanMarginSC> loExchSpanMarginSCList = new List<ExchSpanMarginSC>();


                // Lists the entries recorded for the transaction date under the "SPAN" option.
                // Having none ends the method with the no-files message.
                List<ExchSpanMarginSC> loExchSpanMarginSCTransactiondateList = new bllExchangeSpanMargin(loUser).getTransactiondateDetailsList(Convert.ToDateTime(dTransactionDate), "SPAN");
                if (loExchSpanMarginSCTransactiondateList.Count > 0)
                {
                    // TCEXCHANGE is compared exactly against a value chosen by exchange: NSE uses
                    // NSECMNonPopulateScripPath, MCX uses MCXSnapPeakPath, and any other code uses
                    // BSESnapPeakPath.
                    loExchSpanMarginSCList = loExchSpanMarginSCTransactiondateList.Where(e => e.TCEXCHANGE ==
                        (tcExchange.Trim() == Model.TradeLabFileVariables.NSE
                            ? Model.TradeLabFileVariables.NSECMNonPopulateScripPath
                            : (tcExchange.Trim() == Model.TradeLabFileVariables.MCX
                                ? Model.TradeLabFileVariables.MCXSnapPeakPath
                                : Model.TradeLabFileVariables.BSESnapPeakPath))).ToList();

                }
                else
                    return "No Files exist for Span File Import";

                if (loExchSpanMarginSCList.Count < 1)
                    return "No Files exist for Span File Import";

                // The address follows the same three-way choice: NSE, then MCX, then any other
                // code, which falls to the BSE address.
                string tcWebaddress =
                   tcExchange.Trim() == Model.TradeLabFileVariables.NSE
                       ? Model.TradeLabFileVariables.NSEMCXProvisionalMarginDownloadPath
                       : (tcExchange.Trim() == Model.TradeLabFileVariables.MCX
                           ? Model.TradeLabFileVariables.MCXSXProvisionalMarginDownloadPath
                           : Model.TradeLabFileVariables.BSEProvisionalMarginDownloadPath);


                // The caller's file name is both the remote name and the local name inside the
                // download folder.
                if (!TryDownloadSifi(loUser, tcExchange.Trim(), lcNewFileName, bllBase.PathCombine(bllBase.getDownloadPath(), lcNewFileName),
                        false,
                        null, tcWebaddress, Model.Statements.ImportIncorrectFilePath, Model.Statements.FTPcredentialsErrorPath))
                    return Model.Statements.DonotExistWebPath;
                else
                {
                    // Only the file name of the unpacked path is kept, because it is written into
                    // the entry's file-name fields below.
                    if (Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath(), lcNewFileName)).ToLower() == ".zip")
                        lcNewFileName = Path.GetFileName(DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath(), lcNewFileName)));
                }

                // Only the first matching entry receives the file name and option flags. Any
                // further matches go to the import unchanged.
                loExchSpanMarginSCList[0].TCEXCHMARGINFILE = lcNewFileName;
                loExchSpanMarginSCList[0].NEWFILENAME = lcNewFileName;
                loExchSpanMarginSCList[0].tcMainFilename = lcNewFileName;
                loExchSpanMarginSCList[0].tcOption = "SPAN";
                loExchSpanMarginSCList[0].tnNewformat = tnnewformat;
                loExchSpanMarginSCList[0].tnPeakformat = tnpeakformat;
                loExchSpanMarginSCList[0].tnExchangepledgestocks = tnexchangepledgestocks;
                loExchSpanMarginSCList[0].TNEXTRAMARGIN = tnextraspanmargin;
                loExchSpanMarginSCList[0].TNMCXCURPREMIUM = tnexcludemcxcurpremium;
                loExchSpanMarginSCList[0].TNAPPLYREVERSEMARGIN = tnparentbrokermargin;
                loExchSpanMarginSCList[0].TNBENMARGINCREDIT = tnbeneficiarymargincr;
                loExchSpanMarginSCList[0].TNSCRIPVARMARGIN = tnscipvarmargin;
                loExchSpanMarginSCList[0].TNINCLUDEMTMMARGIN = tnincludemtmmargin;
                loExchSpanMarginSCList[0].tnIgnoreSebimtfstock = tningnoresebimtfstocks;
                loExchSpanMarginSCList[0].tnOnlyApprovedScrip = tnonlyapprovedscrip;
                Model.clsZipFile loclsZipFile;
                // Importspanexchangemargin reports problems through lcErrorMsg by reference. A
                // non-empty value makes the reply "ERR_" followed by that text.
                loclsZipFile = new bllExchangeSpanMargin(loUser).Importspanexchangemargin(loExchSpanMarginSCList, Convert.ToDateTime(dTransactionDate), ref lcErrorMsg);
                loExchSpanMarginSCList = null;
                loExchSpanMarginSCTransactiondateList = null;
        
                if (!string.IsNullOrWhiteSpace(lcErrorMsg))
                    return "ERR_" + lcErrorMsg;
                else
                    return Model.Statements.SuccessfulMessage;
            }
            catch (Exception e)
            {
                return string.Format(Model.Statements.ErrorStatement, e.Message, Environment.NewLine, e.StackTrace);
            }
        }

        /// <summary>
        /// Resolves the name against the download folder and accepts it only if the result lies
        /// strictly inside that folder. Example: with base C:\dl\, "a\b.txt" gives C:\dl\a\b.txt
        /// and passes, while "..\x.txt" gives C:\x.txt and fails. A rooted name replaces the base
        /// in Path.Combine, so absolute paths outside the folder fail too.
        /// </summary>
        private static bool IsUnderDownloadFolder(string tcFileName)
        {
            if (tcFileName == null) return false;
            string lcDownloadPath = bllBase.getDownloadPath();
            // An empty download path falls back to the current directory, expanded to a full path.
            string lcBase = Path.GetFullPath(string.IsNullOrEmpty(lcDownloadPath) ? "." : lcDownloadPath);
            // The trailing separator stops a sibling such as C:\dl2 from matching the prefix
            // C:\dl.
            if (!lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lcBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                lcBase += Path.DirectorySeparatorChar;
            string lcTarget = Path.GetFullPath(Path.Combine(lcBase, tcFileName));
            // The length test refuses names that resolve to the folder itself, such as "" or ".".
            return lcTarget.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase) && lcTarget.Length > lcBase.Length;
        }

        /// <summary>The file or folder a caller names to import from, refused unless it lies under the download folder.</summary>
        private static string DownloadSource(string tcPath)
        {
            // The exception propagates to the caller's catch block, which turns it into reply
            // text.
            if (!IsUnderDownloadFolder(tcPath))
                throw new UnauthorizedAccessException("Invalid file name.");
            return tcPath;
        }

        /// <summary>
        /// Forwards to ImportJVApi with the fixed period "CP". Firm, year and data string all come
        /// from the caller here, not from config. Any exception is left to the caller.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string ImportRE(string Firmnumber, string Financialyear, string Datastring, string tcVoucherData)
        {
            string tcPeriod = "CP";
            return new ImportService().ImportJVApi(Firmnumber, Financialyear, Datastring, tcVoucherData, tcPeriod);
        }

        /// <summary>
        /// Runs the exchange-wise debit/credit report between the two dates for up to six exchange
        /// codes, with the remaining arguments fixed, and returns ZipName.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string SMS_ExLedBal(string tFinancialYear, string tFirmNumber, string tdFinStartDt, string tdFinEndDt, string tcFirstexchange, string tcSecondexchange
            , string tcThirdexchange, string tcFourthexchange, string tcFifthexchange, string tcSixthexchange)
        {
            try
            {
                modUser loUser = new modUser { UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(), Password = bllBase.WebConfigVal(null, "Password"), DataString = bllBase.WebConfigVal(null, "DataString"), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                Model.clsZipFile loclsZipFile = new BLL.BLLTrialBalance(loUser).getExchangewisedrcr(Convert.ToDateTime(tdFinStartDt), Convert.ToDateTime(tdFinEndDt), 0, 1, 0, "N", "", "", "", tcFirstexchange, tcSecondexchange, tcThirdexchange, tcFourthexchange,
                    tcFifthexchange, tcSixthexchange, 1, "", 1, "", 1, "", 1, "", "", true);
                if (loclsZipFile == null) return "No Records Found";
                string lcError = loclsZipFile.ZipName;
                // ZipName holds either the result or error text. Only its first three characters
                // are compared, so the test passes only when SuccessfulMessage is exactly those
                // three characters. A ZipName shorter than three characters makes Substring throw,
                // and the catch handles it.
                if (lcError.Substring(0, 3) != Model.Statements.SuccessfulMessage)
                    return "ERR_" + lcError;
                else
                    return lcError;
            }
            catch (Exception e)
            {
                // This one database message is turned into a request to log in again. Every other
                // exception goes through ErrorStatement.
                if (e.Message.Contains("Data version is different for this table"))
                    return "Unauthorized Access..! Please Login again.";
                else
                    return string.Format(Model.Statements.ErrorStatement, e.Message, Environment.NewLine, e.StackTrace);
            }
        }

        /// <summary>
        /// Runs the cash/bank register refresh with the same date as start and end, for all
        /// clients, with option 7 and an empty call-from value.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string SMS_ReceiptPayment(string tFinancialYear, string tFirmNumber, string tdTransactiondate)
        {
            try
            {
                modUser loUser = new modUser { UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(), Password = bllBase.WebConfigVal(null, "Password"), DataString = bllBase.WebConfigVal(null, "DataString"), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                Model.clsZipFile loclsZipFile = new Model.clsZipFile();
                string tcCallFrom = string.Empty;

                // The clsZipFile created above is replaced by this call's result, so a null return
                // still reaches the "No Records Found" check.
                loclsZipFile = new BLL.bllCashBankLOGreg(loUser).getCashCankLOGregRefresh(string.Empty, Convert.ToDateTime(tdTransactiondate),
                    Convert.ToDateTime(tdTransactiondate), 1, string.Empty, 1, string.Empty, ((int)Model.enmvoucherfilterclient.allclient),
                    1, string.Empty, 1, string.Empty, 7, tcCallFrom, true);

                if (loclsZipFile == null) return "No Records Found";
                string lcError = loclsZipFile.ZipName;
                if (lcError.Substring(0, 3) != Model.Statements.SuccessfulMessage)
                    return "ERR_" + lcError;
                else
                    return lcError;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Data version is different for this table"))
                    return "Unauthorized Access..! Please Login again.";
                else
                    return string.Format(Model.Statements.ErrorStatement, e.Message, Environment.NewLine, e.StackTrace);
            }
        }

        /// <summary>
        /// Lists dishonoured cheques for a single day, using the same date as both bounds.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string SMS_ChequeDishonour(string tFinancialYear, string tFirmNumber, string tdTransactiondate)
        {
            try
            {
                modUser loUser = new modUser { UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(), Password = bllBase.WebConfigVal(null, "Password"), DataString = bllBase.WebConfigVal(null, "DataString"), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                Model.clsZipFile loclsZipFile = new BLL.bllChequeDishonour(loUser).GetChequesDishonour(Convert.ToDateTime(tdTransactiondate),
                    Convert.ToDateTime(tdTransactiondate), string.Empty, true);

                if (loclsZipFile == null) return "No Records Found"; 
                string lcError = loclsZipFile.ZipName;
                if (lcError.Substring(0, 3) != Model.Statements.SuccessfulMessage)
                    return "ERR_" + lcError;
                else
                    return lcError;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Data version is different for this table"))
                    return "Unauthorized Access..! Please Login again.";
                else
                    return string.Format(Model.Statements.ErrorStatement, e.Message, Environment.NewLine, e.StackTrace);
            }
        }


        /// <summary>
        /// Runs the dormant-account report for the date, day count and flags. tnoption is passed as
        /// text. Unlike the other report methods here, every exception is returned through
        /// ErrorStatement.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string SMS_DormantAccounts(string tFinancialYear, string tFirmNumber, string tdTransactiondate, int tnTotaldays, int tnIncludepreviousyear, int tnoption, int tnIncludeInstclient)
        {
            try
            {
                modUser loUser = new modUser { UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(), Password = bllBase.WebConfigVal(null, "Password"), DataString = bllBase.WebConfigVal(null, "DataString"), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };
                string lcFile;
                Model.clsZipFile loclsZipFile = new BLL.BLLDormantAcc(loUser).getDormantaccountdetails(Convert.ToDateTime(tdTransactiondate), tnTotaldays, tnIncludepreviousyear,
                    tnoption.ToString(), out lcFile, true, tnIncludeInstclient, true);

                if (loclsZipFile == null) return "No Records Found";
                string lcError = loclsZipFile.ZipName;
                if (lcError.Substring(0, 3) != Model.Statements.SuccessfulMessage)
                    return "ERR_" + lcError;
                else
                    return lcError;
            }
            catch (Exception e)
            {
                return string.Format(Model.Statements.ErrorStatement, e.Message, Environment.NewLine, e.StackTrace);
            }
        }

        /// <summary>
        /// Lists accounts opened on a single day, filtered to the ACCOPN segment by the literal SQL
        /// condition passed through.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string SMS_AccountsOpening(string tFinancialYear, string tFirmNumber, string tdAcOpeningdate)
        {
            try
            {
                modUser loUser = new modUser { UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(), Password = bllBase.WebConfigVal(null, "Password"), DataString = bllBase.WebConfigVal(null, "DataString"), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                string lcBalanceCsegmentfilter = "COS.CSEGMENT='ACCOPN'";
                Model.clsZipFile loclsZipFile  = new Model.clsZipFile();
 
                loclsZipFile = new BLL.bllClientOpeningDate(loUser).GetClientOpeningDate(Convert.ToDateTime(tdAcOpeningdate), Convert.ToDateTime(tdAcOpeningdate), lcBalanceCsegmentfilter, true);

                if (loclsZipFile == null) return "No Records Found"; 
                string lcError = loclsZipFile.ZipName;
                if (lcError.Substring(0, 3) != Model.Statements.SuccessfulMessage)
                    return "ERR_" + lcError;
                else
                    return lcError;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Data version is different for this table"))
                    return "Unauthorized Access..! Please Login again.";
                else
                    return string.Format(Model.Statements.ErrorStatement, e.Message, Environment.NewLine, e.StackTrace);
            }
        }
    }

}
