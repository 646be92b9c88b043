/*
 * Web GET endpoints, with JSON responses, that load exchange and depository files into the back
 * office for one financial year and firm. Each builds a modUser from the configured UserName,
 * Password and DataString plus the passed year and firm. Each then stages files into
 * bllBase.getDownloadPath() and hands the matching records to a business-layer import. Results
 * come back as status strings: "OK", "ERROR:" plus the import's error text, or a short message.
 * Any exception is returned as "err:" with its message and stack trace rather than thrown.
 * Auto_ImportExchangeObligation fetches its files through TryDownloadSifi and unpacks them with
 * DecompressGzip from the same partial class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using Model;
using FenraTo.Web.Service;
using FenraTo.Web.Utility;
using static FenraTo.Web.Utility.BseWinUploadResponse;
using BLL;

namespace FenraTo.Web.Services
{
    public partial class LDSifiService : ILDSifiService
    {
        /// <summary>
        /// Imports exposure margin files: either the one named file, or every file in a source
        /// folder, each becoming an ExchSpanMarginSC record that shares the same exchange, group
        /// and date settings.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportExposureMargin(string tFinancialYear, string tFirmNumber, string tEXCHCODE, string tOPERATION, string tGROUPNAME
            , string tVALLAN, string tCSEGMENTPERMITTED, string tNOMNESYSFILE, string tGROUPCODE, string tdTransactiondate, string tfilename ,string tOrignalfilename)
        {
            try
            {
                // Credentials come from configuration and only year and firm from the caller, so
                // every request acts as the one configured user.
                modUser objuser = new modUser()
                {
                    UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "Password"),
                    DataString = bllBase.WebConfigVal(null, "DataString"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };
                string errordesc = string.Empty;
                List<ExchSpanMarginSC> lstloadPaths = new List<ExchSpanMarginSC>();
                // A non-blank tfilename selects single-file mode; otherwise tOrignalfilename is
                // treated as a folder.
                if (!string.IsNullOrWhiteSpace(tfilename))
                {
                    // Existence is checked on tOrignalfilename, while the staged name comes only
                    // from tfilename, e.g. tfilename "in/day/margin.csv" stages as "margin.csv".
                    if (!System.IO.File.Exists(tOrignalfilename))
                        return "File does not exists.";

                    string tDestFileName = Path.GetFileName(tfilename);
                    if (string.IsNullOrWhiteSpace(tDestFileName))
                        return "File does not exists.";

                    // The copy source is DownloadSource(tOrignalfilename), not tOrignalfilename
                    // itself; an existing staged file of the same name is overwritten.
                    System.IO.File.Copy(DownloadSource(tOrignalfilename), bllBase.PathCombine(bllBase.getDownloadPath(), tDestFileName), true);

                    // Convert.ToInt32 and Convert.ToDateTime throw on non-numeric or unparsable
                    // text, which lands in the catch below as an "err:" reply.
                    lstloadPaths.Add(new ExchSpanMarginSC()
                    {
                        Nselect = true,
                        EXCHCODE = tEXCHCODE,
                        OPERATION = tOPERATION,
                        GROUPNAME = tGROUPNAME,
                        GROUPCODE = tGROUPCODE,
                        VALLAN = Convert.ToInt32(tVALLAN),
                        CSEGMENTPERMITTED = tCSEGMENTPERMITTED,
                        NEWFILENAME = tDestFileName,
                        NOMNESYSFILE = Convert.ToInt32(tNOMNESYSFILE),
                        tcOriginalPath = tOrignalfilename,
                        DOPDATE = Convert.ToDateTime(tdTransactiondate)
                    });
                }
                else
                {
                    // Only files directly in the folder are taken, not subfolders, and each keeps
                    // its own name in the download path.
                    foreach (string filePath in System.IO.Directory.GetFiles(DownloadSource(tOrignalfilename)))
                    {
                        System.IO.File.Copy(filePath, bllBase.PathCombine(bllBase.getDownloadPath(), new FileInfo(filePath).Name), true);
                        lstloadPaths.Add(new ExchSpanMarginSC()
                        {
                            Nselect = true,
                            EXCHCODE = tEXCHCODE,
                            OPERATION = tOPERATION,
                            GROUPNAME = tGROUPNAME,
                            GROUPCODE = tGROUPCODE,
                            VALLAN = Convert.ToInt32(tVALLAN),
                            CSEGMENTPERMITTED = tCSEGMENTPERMITTED,
                            NEWFILENAME = new FileInfo(filePath).Name,
                            NOMNESYSFILE = Convert.ToInt32(tNOMNESYSFILE),
                            tcOriginalPath = filePath,
                            DOPDATE = Convert.ToDateTime(tdTransactiondate)
                        });
                    }
                }
                // All records go to one ImportExchange call; success is judged solely by whether
                // errordesc came back non-blank.
                clsZipFile clsZipFile = new bllImportExchange(objuser).ImportExchange(lstloadPaths, "ImportExposureMargin", ref errordesc);
                if (!string.IsNullOrWhiteSpace(errordesc))
                    return "ERROR:" + errordesc;
                else
                    return "OK";
            }
            catch (Exception ex)
            {
                return string.Format("err:{0}{1}Stack:{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Stages DP pledge reconciliation files found through QuerySifiData and runs
        /// GetCitiBankLienDetails on them.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportDPPledgeReco(string tFinancialYear, string tFirmNumber, string tDPType, string tdTransactiondate)
        {
            try
            {
                modUser objuser = new modUser()
                {
                    UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "Password"),
                    DataString = bllBase.WebConfigVal(null, "DataString"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };

                string path = string.Empty;
                string sourceFileName = string.Empty;
                // QuerySifiData fills path and sourceFileName by reference; a file name means
                // single-file mode, a blank name means every file in path.
                QuerySifiData("FileFolderPathsSettings.CitibankLienSourcePath", tFirmNumber, tDPType, string.Empty, Convert.ToDateTime(tdTransactiondate), ref path, ref sourceFileName);

                // The request is refused only when both the folder and the file name are blank.
                if (string.IsNullOrWhiteSpace(path))
                {
                    if (string.IsNullOrWhiteSpace(sourceFileName))
                        return "No folder/files exists.";
                }

                if (!string.IsNullOrWhiteSpace(sourceFileName))
                {
                    if (!System.IO.File.Exists(bllBase.PathCombine(path, sourceFileName)))
                        return "File does not exists.";

                    System.IO.File.Copy(bllBase.PathCombine(path, sourceFileName), bllBase.PathCombine(bllBase.getDownloadPath(), sourceFileName), true);
                }
                else
                {
                    // Each file is copied and processed at once, so a null result returns early
                    // after earlier files have already been processed.
                    foreach (string filePath in System.IO.Directory.GetFiles(path))
                    {
                        sourceFileName = new FileInfo(filePath).Name;
                        System.IO.File.Copy(filePath, bllBase.PathCombine(bllBase.getDownloadPath(), new FileInfo(filePath).Name), true);
                        if (new bllNSEBooktypetransfer(objuser).GetCitiBankLienDetails(sourceFileName, "DPPledgeReco", Convert.ToDateTime(tdTransactiondate), tDPType, string.Empty, 1, 0) == null)
                            return "File does not exist to process.";
                    }
                    // sourceFileName is non-blank here only if the folder held at least one file;
                    // an empty folder falls through to the call below with an empty name.
                    if (!string.IsNullOrWhiteSpace(sourceFileName))
                        return "OK";
                }

                // Single-file mode reaches this call with the file staged above; a null result is
                // reported as nothing to process.
                clsZipFile objZip = new bllNSEBooktypetransfer(objuser).GetCitiBankLienDetails(sourceFileName, "DPPledgeReco", Convert.ToDateTime(tdTransactiondate), tDPType, string.Empty, 1, 0);
                if (objZip == null)
                    return "File does not exist to process.";

                return "OK";
            }
            catch (Exception ex)
            {
                return string.Format("err:{0}{1}Stack:{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs the automatic trade upload for each selected settlement returned by
        /// getSettlementMaster for the given exchange and date.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportAutotradeupload(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, string tcMembercode)
        {
            try
            {
                modUser objuser = new modUser()
                {
                    UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "Password"),
                    DataString = bllBase.WebConfigVal(null, "DataString"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };
                // These fixed arguments select the settlement list for getSettlementMaster; only
                // exchange and date come from the caller.
                clsZipFile clsFile;
                int nStatFlag = 0;
                int ncSegment = 98;
                string strOwnClient = string.Empty;
                int nCollectPleadge = 0;
                string tcDPType = "AutoTradeUpload";
                bool bSaudaStauts = false;

                List<ModSettleExchMast> lstSettlemsts = new List<ModSettleExchMast>();
                List<SampleFiles> ltDownloadFiles = new List<SampleFiles>();
                clsFile = new bllAutoTransUpload(objuser).getSettlementMaster(nStatFlag, ncSegment, tcExchange, strOwnClient, nCollectPleadge, Convert.ToDateTime(dTransactionDate), out lstSettlemsts, out bSaudaStauts, tcDPType, out ltDownloadFiles);
                // The settlement list is read back from the zip named by clsFile.ZipName, joined
                // by plain concatenation, so getDownloadPath must end with a separator for the
                // file to be found.
                List<ModSettleExchMast> lstSettle = Compressor.DecompExecute<List<ModSettleExchMast>>(System.IO.File.ReadAllBytes(bllBase.getDownloadPath() + clsFile.ZipName), "");
                lstSettle = lstSettle.Where(me => me.Nselect == true).ToList();
                // With no selected settlement nothing is uploaded, and the caller gets the
                // check-box message instead of "OK".
                if (lstSettle.Count > 0)
                {
                    List<ModAutoUploadResponse> lstResponse = new List<ModAutoUploadResponse>();
                    foreach (ModSettleExchMast oSettle in lstSettle)
                    {
                        // Settlements are uploaded one per call, each wrapped in a one-item list,
                        // while lstResponse is passed by reference and shared across the calls.
                        clsFile = new bllAutoTransUpload(objuser).getAuotTrdUpload(string.Empty, dTransactionDate, ref lstResponse, new List<ModSettleExchMast> { oSettle });
                        List<ModAutoUploadResponse> prd = Compressor.DecompExecute<List<ModAutoUploadResponse>>(System.IO.File.ReadAllBytes(bllBase.getDownloadPath() + clsFile.ZipName), "");
                    }
                }
                else
                    return "Please select any one check box in Auto trade Upload!";

                return "OK";
            }
            catch (Exception ex)
            {
                return string.Format("err:{0}{1}Stack:{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Fetches the exchange obligation files listed for the date from the exchange file site,
        /// unpacks zips and imports them.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string Auto_ImportExchangeObligation(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int DOBGFILE, int nProv, int nAddToHavala, int nAddToMarket)
        {
            try
            {
                modUser objuser = new modUser()
                {
                    UserName = bllBase.WebConfigVal(null, "UserName").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "Password"),
                    DataString = bllBase.WebConfigVal(null, "DataString"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };

                List<ExchSpanMarginSC> lstResult = null;
                // Only the first container's ListItem is decompressed into the file records; nProv
                // is passed through to choose the list.
                List<ListContainer> lstContainer = new bllImportExchange(objuser).getImportExchangeTransdate("ImportExchangeObligation", Convert.ToDateTime(dTransactionDate), nProv);
                if (lstContainer == null)
                {
                    return "No Files Exist to process.";
                }
                else
                    lstResult = Compressor.DecompExecute<List<ExchSpanMarginSC>>(lstContainer[0].ListItem, "");
                lstResult = lstResult.Where(P => P.Nselect == true).ToList();
                if (lstResult == null) return "No Files Exist to process.";

                if (lstResult != null && lstResult.Count > 0)
                {
                    string strFileTransferErrors = string.Empty;
                    foreach (ExchSpanMarginSC objFileRecord in lstResult)
                    {
                        // The staged name is the source's last path part, e.g. "2024/OBL.zip"
                        // stages as "OBL.zip".
                        string tcFileName = Path.GetFileName(objFileRecord.TCEXCHMARGINFILE);
                        if (!string.IsNullOrWhiteSpace(objFileRecord.TCEXCHMARGINFILE))
                        {
                            // Exchange codes map to folder tags by TypePath enum name, e.g. " NC "
                            // trims to "NC" and gives "NSE"; any code other than BS, NC or MC
                            // falls to NCDEX.
                            string tcSegment = (tcExchange.Trim() == "BS" ? TypePath.BSE.ToString() : tcExchange.Trim() == "NC" ? TypePath.NSE.ToString() : tcExchange.Trim() == "MC" ? TypePath.MCDEX.ToString() : TypePath.NCDEX.ToString());

                            // Not dated, so TryDownloadSifi builds tag/source, e.g.
                            // "NSE/2024/OBL.zip" after its backslashes turn into slashes, and logs
                            // failures with "19" and "Import Exchange".
                            if (!TryDownloadSifi(objuser, tcExchange.Trim(), objFileRecord.TCEXCHMARGINFILE, bllBase.PathCombine(bllBase.getDownloadPath(), tcFileName), false, null, tcSegment, "19", "Import Exchange"))
                                strFileTransferErrors += "Problem while transfering ImportExchange File.";
                            else
                            {
                                // Only a .zip extension triggers DecompressGzip, which returns the
                                // first non-empty entry's path, "" when none exists, or the same
                                // path when the header shows neither zip nor gzip.
                                if (System.IO.Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath(), tcFileName)).ToLower() == ".zip")
                                    tcFileName = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath(), tcFileName));
                                else
                                    tcFileName = bllBase.PathCombine(bllBase.getDownloadPath(), tcFileName);

                                // A blank or missing unpacked file leaves the record's fields as
                                // they came from the list.
                                if (!string.IsNullOrWhiteSpace(tcFileName) && System.IO.File.Exists(tcFileName))
                                {
                                    // The caller's flags map onto record fields: DOBGFILE to
                                    // NOMNESYSFILE, nAddToHavala to NSEPERATEFILE and nAddToMarket
                                    // to IgnoreBrokerage, while NAPPROVEDSCRIPS is always set to
                                    // 1.
                                    objFileRecord.Nselect = true;
                                    objFileRecord.NOMNESYSFILE = DOBGFILE;
                                    objFileRecord.tcOriginalPath = tcFileName;
                                    objFileRecord.NEWFILENAME = System.IO.Path.GetFileName(tcFileName);
                                    objFileRecord.NAPPROVEDSCRIPS = 1;
                                    objFileRecord.NSEPERATEFILE = nAddToHavala;
                                    objFileRecord.IgnoreBrokerage = nAddToMarket;
                                    bllBase.WriteLog("ImportExchange", tcFileName);

                                }
                            }
                        }

                    }
                    if (!(lstResult.Where(ZZ => ZZ.Nselect == true).Count() > 0))
                        return "Please select a record to import from Exchange Files!";

                    clsZipFile clsFile = new clsZipFile();
                    string errordesc = string.Empty;
                    // ToList builds a new list over the same record objects, so ErrorFlag values
                    // set on them are visible in lstResult afterwards.
                    clsFile = new bllImportExchange(objuser).ImportExchange(lstResult.Where(ZZ => ZZ.Nselect == true).ToList(), "ImportExchangeObligation", ref errordesc);
                    if (!string.IsNullOrWhiteSpace(errordesc))
                        return strFileTransferErrors + "ERROR:" + errordesc;
                    errordesc = string.Empty;
                    // Each record whose flag is neither blank nor "F" adds "GROUPCODE,flag" and a
                    // carriage return to the reply.
                    foreach (ExchSpanMarginSC objResult in lstResult.Where(AA => !string.IsNullOrWhiteSpace(AA.ErrorFlag)))
                    {
                        if (objResult.ErrorFlag != "F")
                            errordesc += objResult.GROUPCODE + "," + objResult.ErrorFlag + "\r";
                    }
                    // When any download failed, the reply starts with the transfer errors and
                    // drops the "OK" prefix.
                    if (!string.IsNullOrWhiteSpace(strFileTransferErrors))
                        return strFileTransferErrors + errordesc;
                    else
                        return "OK" + errordesc;
                }
            }
            catch (Exception ex)
            {
                return string.Format("err:{0}{1}Stack:{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
            // Reached when no selected record remains, so an empty list still returns "OK".
            return "OK";
        }
    }
}
