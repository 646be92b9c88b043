/*
 * Web GET endpoints with JSON responses that run exchange file imports for a trading date. Each
 * one builds a modUser from the web config login values plus the caller's financial year and firm,
 * loads a compressed list of rows for the date, and keeps only rows whose EXCHCODE equals
 * tcExchange. It then downloads each row's file with TryDownloadSifi into the download folder,
 * unpacks ".zip" files with DecompressGzip, and passes the files to an exchange import or a
 * book-type transfer. Every outcome comes back as a string: "Success" plus detail, accumulated
 * error text, an empty string when there is no data, or "ERROR:" followed by the exception.
 */
using BLL;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace FenraTo.Web.Services
{
    public partial class LDSifiService
    {
        /// <summary>
        /// Imports exchange margin files for one date and exchange, and reports any groups the
        /// import flagged. nProv is passed straight to the date lookup.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string Auto_ImportExchangeSTT(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int nProv)
        {
            try
            {
                // Login and connection values come from web config on every call, and the user
                // name is upper-cased. Only the financial year and firm number come from the
                // caller.
                modUser muser = new modUser()
                {
                    UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "Password"),
                    DataString = bllBase.WebConfigVal(null, "DataString"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };

                List<ExchSpanMarginSC> lstCopyTransferLD_Exchspanmargin = null;


                // A null container list ends the call with an empty string before anything is
                // downloaded.
                List<ListContainer> lstContainer = new bllImportExchange(muser).getImportExchangeTransdate("PDF", Convert.ToDateTime(dTransactionDate), nProv);
                if (lstContainer == null)
                {
                    return "";
                }

                // Only the first container's ListItem is unpacked, and it becomes the full list of
                // margin rows to process.
                lstCopyTransferLD_Exchspanmargin = Compressor.DecompExecute
                    <List<ExchSpanMarginSC>>(lstContainer[0].ListItem, "");

                // The match is exact and case-sensitive against tcExchange as passed, without the
                // Trim that the exchange comparisons below apply.
                lstCopyTransferLD_Exchspanmargin = lstCopyTransferLD_Exchspanmargin.Where(s => s.EXCHCODE == tcExchange).ToList();

                if (lstCopyTransferLD_Exchspanmargin == null) return "";

                if (null != lstCopyTransferLD_Exchspanmargin && lstCopyTransferLD_Exchspanmargin.Count > 0)
                {
                    // Gathers download failures across all rows, so one bad row does not stop the
                    // rest of the loop.
                    string tFileUploadCheck = string.Empty;

                    foreach (var item in lstCopyTransferLD_Exchspanmargin)
                    {
                        // Set on every row before its file path is checked, including rows whose
                        // download later fails.
                        item.NAPPROVEDSCRIPS = 1;
                        // A row with a blank TCEXCHMARGINFILE is skipped and is never selected for
                        // import.
                        String fileName = Path.GetFileName(item.TCEXCHMARGINFILE);
                        if (!string.IsNullOrWhiteSpace(item.TCEXCHMARGINFILE))
                        {

                            // Picks the download id from the trimmed exchange: "BSE" and "NSE"
                            // both give "BSEFO", "MCD" gives "MCD", and any other value gives
                            // "NCDX".
                            string tUID = (tcExchange.Trim() == "BSE" ? "BSEFO" : (tcExchange.Trim() == "NSE" ? "BSEFO" : (tcExchange.Trim() == "MCD" ? "MCD" : "NCDX")));

                            // Downloads into the download folder under the file's own name. On
                            // failure the row stays unselected, and the message is appended once
                            // per failing row.
                            if (!TryDownloadSifi(muser, tcExchange.Trim(), item.TCEXCHMARGINFILE, bllBase.PathCombine(bllBase.getDownloadPath("", false), fileName), false, null, tUID, "Server", "Upload File"))
                                tFileUploadCheck += "Exchange File Upload Problem";
                            else
                            {
                                // For a ".zip" download, fileName becomes whatever DecompressGzip
                                // returns, and that name is used for the group copy below.
                                if (Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath("", false), fileName)).ToLower() == ".zip")
                                    fileName = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath("", false), fileName));

                                // The target is a subfolder named after the trimmed GROUPCODE. For
                                // example, group "G1" and file "a.csv" give downloadPath +
                                // "G1\a.csv".
                                string tNewPath = bllBase.getDownloadPath("", false) + item.GROUPCODE.Trim() + "\\" + System.IO.Path.GetFileName(fileName);
                                bllBase.WriteLog("", fileName + "---->" + tNewPath, "upload", true, true);
                                // When the names differ, any existing target is deleted first and
                                // the file is copied from the download folder root into the group
                                // folder.
                                if (fileName != tNewPath)
                                {
                                    try
                                    {
                                        if (File.Exists(tNewPath))
                                            File.Delete(tNewPath);
                                        if (File.Exists(bllBase.getDownloadPath("", false) + System.IO.Path.GetFileName(fileName)))
                                            File.Copy(bllBase.getDownloadPath("", false) + System.IO.Path.GetFileName(fileName), tNewPath, true);
                                        else
                                            bllBase.WriteLog("", "File not exist on server", "upload", true, true);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Copy errors are only logged, with the inner exception
                                        // too when present. The row is still marked selected
                                        // below.
                                        bllBase.WriteLog("", ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine, "upload", true, true);
                                        if (ex.InnerException != null)
                                            bllBase.WriteLog("", ex.InnerException.Message + Environment.NewLine + ex.InnerException.StackTrace + Environment.NewLine, "upload", true, true);
                                    }
                                }
                                // A selected row carries its group-folder path and file name into
                                // the import.
                                item.Nselect = true;
                                item.tcOriginalPath = tNewPath;
                                item.NEWFILENAME = System.IO.Path.GetFileName(tNewPath);

                            }
                        }
                    }

                    // If no row was selected, the import is never called.
                    if (lstCopyTransferLD_Exchspanmargin.Where(x => x.Nselect == true).Count() <= 0)
                        return "File Upload Fail";

                    clsZipFile clszip = new clsZipFile();
                    string tErrorMessage = string.Empty;

                    // Only selected rows go to the import. The error text it returns by ref is
                    // cleared on the next line and rebuilt from each row's ErrorFlag.
                    clszip = new bllImportExchange(muser).ImportExchange(lstCopyTransferLD_Exchspanmargin.Where(x => x.Nselect == true).ToList(), "PDF", ref tErrorMessage);
                    tErrorMessage = string.Empty;
                    foreach (var item in lstCopyTransferLD_Exchspanmargin.Where(x => x.Nselect == true).ToList())
                    {
                        // Rows whose ErrorFlag is not "*" are reported one per line. For example,
                        // GROUPCODE "G1" with flag "X" adds "G1 -> X" and a newline.
                        if (item.ErrorFlag != "*")
                            tErrorMessage = tErrorMessage + item.GROUPCODE + " -> " + item.ErrorFlag + Environment.NewLine;
                    }

                    // Download failures take the place of the "Success" prefix, but the per-group
                    // import messages are appended in both cases.
                    if (!string.IsNullOrWhiteSpace(tFileUploadCheck))
                        return tFileUploadCheck + tErrorMessage;
                    else
                        return "Success" + tErrorMessage;
                }
                else
                {
                    // Reached when the filtered list is empty, so no files are downloaded and
                    // nothing is imported.
                    return "Success";
                }
            }
            catch (Exception Ex)
            {

                // Any exception in the steps above is returned as text with message and stack
                // trace, not rethrown to the web caller.
                return string.Format("ERROR: {0}{1}{2}", Ex.Message, Environment.NewLine, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Downloads each settlement group's MG13 file for the date and exchange and runs the
        /// book-type transfer on it.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string Auto_ImportExchangeMG13File(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange)
        {
            // Declared outside the try so it can collect "<br/>" separated failures across every
            // settlement row.
            string tErrorMessage = string.Empty;

            try
            {
                modUser muser = new modUser()
                {
                    UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "Password"),
                    DataString = bllBase.WebConfigVal(null, "DataString"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };
                List<getSettlementMaster> lstgsSettlementMaster = null;



                clsZipFile clszip = new clsZipFile();
                string tErrorFileCommon = "";
                string tTranscdeCommon = "";
                string tExchangeCommon = "";
                string tSetCommon = "";
                string[] strFromCommon = null;
                // The call returns a clsZipFile whose ZipName names a compressed settlement list
                // in the download folder. A null result ends the call with an empty string.
                clszip = new bllLDClassLibrary(muser).getSettlementmaster(9, tcExchange, "", 0, Convert.ToDateTime(dTransactionDate), out tErrorFileCommon, out tTranscdeCommon, out tExchangeCommon, out tSetCommon, out strFromCommon);

                if (clszip == null) return "";

                // Reads and unpacks that file, then filters it by exact exchange code the same way
                // as the margin import.
                lstgsSettlementMaster = Compressor.DecompExecute<List<getSettlementMaster>>(File.ReadAllBytes(bllBase.getDownloadPath("", false) + clszip.ZipName), "");
                lstgsSettlementMaster = lstgsSettlementMaster.Where(s => s.EXCHCODE == tcExchange).ToList();

                if (lstgsSettlementMaster == null) return "";
                string msg = string.Empty;
                if (null != lstgsSettlementMaster && lstgsSettlementMaster.Count > 0)
                {
                    foreach (getSettlementMaster item in lstgsSettlementMaster)
                    {
                        // Records the error length before this row, so that only errors raised for
                        // this row stop its transfer.
                        int nErrorLength = tErrorMessage.Length;
                        string tcSourcepath = string.Empty;
                        string tFilePath = string.Empty;
                        // Fills the source folder and file name for this group and date by ref. A
                        // blank file name skips the row without adding any error.
                        QuerySifiData("", tFirmNumber, tcExchange, item.GROUPCODE, Convert.ToDateTime(dTransactionDate), ref tcSourcepath, ref tFilePath);

                        if (!string.IsNullOrWhiteSpace(tFilePath))
                        {
                            string tUID = (tcExchange.Trim() == "BSE" ? "BSEFO" : (tcExchange.Trim() == "NSE" ? "BSEFO" : (tcExchange.Trim() == "MCD" ? "MCD" : "NCDX")));

                            // The source is the source folder combined with the file name, and the
                            // download keeps the same name under the download folder.
                            if (!TryDownloadSifi(muser, tcExchange.Trim(), Path.Combine(tcSourcepath, tFilePath), bllBase.PathCombine(bllBase.getDownloadPath("", false), tFilePath), false, null, tUID, "Server", "Upload File"))
                                tErrorMessage += "Exchange File Upload Problem<br/>";
                            else
                            {
                                if (Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath("", false), tFilePath)).ToLower() == ".zip")
                                    tFilePath = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath("", false), tFilePath));

                                // A blank name after unpacking is treated as a failed upload, just
                                // like a failed download.
                                if (string.IsNullOrWhiteSpace(tFilePath))
                                    tErrorMessage += "Exchange File Upload Problem<br/>";
                            }

                            // tcFileName holds only the file name part, and it is set even when
                            // the row has failed.
                            item.tcFileName = Path.GetFileName(tFilePath);

                            if (tErrorMessage.Length == nErrorLength)
                            {
                                string tTransfile = string.Empty;
                                List<BookTypeTransfer> tBookType = null;
                                clsZipFile tBookTypeFrzipObj = null;

                                // The transfer runs only when this row added no error. msg is
                                // overwritten on each row, so only the last transferred row's
                                // result reaches the return value.
                                msg = new bllNSEBooktypetransfer(muser).TransferNSEbooktype(item.tcFileName, item.EXCHCODE, item.OPERATION, 0, "", "", Convert.ToDateTime(dTransactionDate), out tBookType, tTransfile, out tBookTypeFrzipObj, 0, 0);
                                // The assignment inside the parentheses also writes EXCHCODE +
                                // OPERATION back into item.EXCHCODE, and that combined code is
                                // appended to msg.
                                msg = msg + (item.EXCHCODE = item.EXCHCODE + item.OPERATION);
                            }
                        }
                    }
                }

                // Any error text replaces the "Success" prefix, and the last transfer message is
                // appended in both cases.
                if (!string.IsNullOrWhiteSpace(tErrorMessage))
                    return tErrorMessage + msg;
                else
                    return "Success" + msg;

            }
            catch (Exception Ex)
            {
                return string.Format("ERROR: {0}{1}{2}", Ex.Message, Environment.NewLine, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Does the same steps as the MG13 import for the token master file. The settlement lookup,
        /// download, unpack and transfer all follow the same rules.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string Auto_ImportTokenMasterFile(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange)
        {
            string tErrorMessage = string.Empty;
            try
            {
                modUser muser = new modUser()
                {
                    UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "Password"),
                    DataString = bllBase.WebConfigVal(null, "DataString"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };
                List<getSettlementMaster> lstgsSettlementMaster = null;


                clsZipFile clszip = new clsZipFile();
                string tErrorFileCommon = "";
                string tTranscdeCommon = "";
                string tExchangeCommon = "";
                string tSetCommon = "";
                string[] strFromCommon = null;
                clszip = new bllLDClassLibrary(muser).getSettlementmaster(9, tcExchange, "", 0, Convert.ToDateTime(dTransactionDate), out tErrorFileCommon, out tTranscdeCommon, out tExchangeCommon, out tSetCommon, out strFromCommon);

                if (clszip == null) return "";

                lstgsSettlementMaster = Compressor.DecompExecute<List<getSettlementMaster>>(File.ReadAllBytes(bllBase.getDownloadPath("", false) + clszip.ZipName), "");
                lstgsSettlementMaster = lstgsSettlementMaster.Where(s => s.EXCHCODE == tcExchange).ToList();

                if (lstgsSettlementMaster == null) return "";

                string msg = string.Empty;
                if (null != lstgsSettlementMaster && lstgsSettlementMaster.Count > 0)
                {
                    foreach (getSettlementMaster item in lstgsSettlementMaster)
                    {
                        // This per-row snapshot works the same way as in the MG13 import: only
                        // this row's own failures block its transfer.
                        int nErrorLength = tErrorMessage.Length;

                        string tcSourcepath = string.Empty;
                        string tFilePath = string.Empty;
                        // The source folder and file name are resolved per group. An empty file
                        // name skips the row without recording an error.
                        QuerySifiData("", tFirmNumber, tcExchange, item.GROUPCODE, Convert.ToDateTime(dTransactionDate), ref tcSourcepath, ref tFilePath);

                        if (!string.IsNullOrWhiteSpace(tFilePath))
                        {
                            string tUID = (tcExchange.Trim() == "BSE" ? "BSEFO" : (tcExchange.Trim() == "NSE" ? "BSEFO" : (tcExchange.Trim() == "MCD" ? "MCD" : "NCDX")));

                            // Failed downloads add the "<br/>" terminated message and leave this
                            // row's transfer skipped.
                            if (!TryDownloadSifi(muser, tcExchange.Trim(), Path.Combine(tcSourcepath, tFilePath), bllBase.PathCombine(bllBase.getDownloadPath("", false), tFilePath), false, null, tUID, "Server", "Upload File"))
                                tErrorMessage += "Exchange File Upload Problem<br/>";
                            else
                            {
                                if (Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath("", false), tFilePath)).ToLower() == ".zip")
                                    tFilePath = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath("", false), tFilePath));

                                if (string.IsNullOrWhiteSpace(tFilePath))
                                    tErrorMessage += "Exchange File Upload Problem<br/>";
                            }

                            // Set from whatever tFilePath holds, which may be the unpacked name or
                            // an empty string.
                            item.tcFileName = Path.GetFileName(tFilePath);

                            if (tErrorMessage.Length == nErrorLength)
                            {
                                string tTransfile = string.Empty;
                                List<BookTypeTransfer> tBookType = null;
                                clsZipFile tBookTypeFrzipObj = null;

                                // This call differs from the MG13 transfer call only in passing
                                // "0" instead of an empty string as the fifth argument.
                                msg = new bllNSEBooktypetransfer(muser).TransferNSEbooktype(item.tcFileName, item.EXCHCODE, item.OPERATION, 0, "0", "", Convert.ToDateTime(dTransactionDate), out tBookType, tTransfile, out tBookTypeFrzipObj, 0, 0);
                                msg = msg + (item.EXCHCODE = item.EXCHCODE + item.OPERATION);
                            }
                        }
                    }
                }

                // The returned message is "Success", or the errors if there were any, followed by
                // the last row's transfer text.
                if (!string.IsNullOrWhiteSpace(tErrorMessage))
                    return tErrorMessage + msg;
                else
                    return "Success" + msg;

            }
            catch (Exception Ex)
            {
                return string.Format("ERROR: {0}{1}{2}", Ex.Message, Environment.NewLine, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends a numeric file type to another import method of this class with the same year,
        /// firm, date and exchange.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string Auto_ImportCommon(int FileType, string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange)
        {
            switch (FileType)
            {
                // FileType 1 runs the auto trade import, and the trailing true is passed through
                // unchanged.
                case 1:
                    return Auto_ImportAutoTrade(tFinancialYear, tFirmNumber, dTransactionDate, tcExchange, true);

                // FileType 2 runs the market rate import with both numeric arguments set to zero.
                case 2:
                    return Auto_ImportMarketRate(tFinancialYear, tFirmNumber, dTransactionDate, tcExchange, 0, 0, true);

            }
            // Any other FileType does no work and returns an empty string, the same result as an
            // empty lookup in the methods above.
            return "";
        }

    }
}
