/*
 * Exposes JSON GET endpoints that copy exchange rate, scrip, NAV, ad hoc amount, delivery, SEBI
 * MTF and commodity position files into the download folder and hand them to business-layer
 * imports. The imports run against the database named by the LoanUser, LoanPassword and
 * LoanDatabase settings. With tfilename set, the single file at tOrignalfilename is copied to
 * tfilename, whose location ResolveDownloadTarget keeps inside the download folder. With tfilename
 * blank, tOrignalfilename is a folder, and each file directly in it is copied under its own name.
 * The import's rMsg, filled by reference, decides between "Error :" plus that text and "Success.".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel.Web;
using BLL;
using Model;

namespace FenraTo.Web.Services
{
    public partial class LDSifiService : ILDSifiService
    {
        /// <summary>
        /// Imports haulage (Havala) rate files. A source beginning with the batch-file prefix is
        /// downloaded through TryDownloadSifi and unpacked. Any other single source is copied
        /// locally, and a blank tfilename takes every file in a folder. Each file becomes one
        /// ExchSpanMarginSC for getHavalaCopy.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportHavalaRates(string tFinancialYear, string tFirmNumber, string tOPERATION, string tCproddesc, string tEXCHCODE, string tGROUPCODE, string tGROUPNAME, string tVALLAN, string tNVALUFACTR, string tNPREVYRSETT, string tdTransactiondate,string tfilename, string tOrignalfilename)
        {
            try
            {
                // These are separate config keys from the UserName, Password and DataString
                // settings used by the margin and SMS endpoints.
                modUser objLogin = new modUser()
                {
                    UserName = BLL.bllBase.WebConfigVal(null, "LoanUser").ToUpper(),
                    Password = BLL.bllBase.WebConfigVal(null, "LoanPassword"),
                    DataString = BLL.bllBase.WebConfigVal(null, "LoanDatabase"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };
                string rMsg = string.Empty;
                var objExchSpanMarginSCs = new List<ExchSpanMarginSC>();

                if (!string.IsNullOrWhiteSpace(tfilename))
                {
                    // Both values start as the caller's strings. Only the download branch replaces
                    // them, with the resolved target and the downloaded or unpacked path.
                    var tcOriginalPath = tOrignalfilename;
                    var tcFilepath = tfilename;
                    // Lower-casing makes the prefix test case-insensitive. A null tOrignalfilename
                    // throws here, and the catch returns the exception text.
                    if (tOrignalfilename.ToLower().StartsWith("ld_alabsec/preprocessing/batchfile/"))
                    {
                        // Resolving first means a tfilename that escapes the download folder
                        // throws before anything is downloaded.
                        tcOriginalPath = ResolveDownloadTarget(tfilename);
                        // Exchange code "1" or "2" selects HavalaRates_BSE, "104" selects
                        // HavalaRates_MCX, and any other code, blank included, selects
                        // HavalaRates_NCDEX.
                        string tcWritePath = ((tEXCHCODE.Trim() == "1" || tEXCHCODE.Trim() == "2") ? "HavalaRates_BSE" : tEXCHCODE.Trim() == "104" ? "HavalaRates_MCX" : "HavalaRates_NCDEX");
                        // The remote name is the caller's original path, and the local file is
                        // tfilename inside the download folder. The last two arguments are
                        // "DateWise" and an empty string.
                        if (!TryDownloadSifi(objLogin, tEXCHCODE.Trim(), tOrignalfilename, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath("", false), tfilename), false, null, tcWritePath, "DateWise", ""))
                            return "Folder Not Created.";
                        // A .zip download is unpacked, and the path DecompressGzip returns is
                        // used. Any other download keeps tfilename. An empty unpack result stops
                        // the method with the copying error.
                        tcFilepath = (Path.GetExtension(BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath("", false), tfilename)).ToLower() == ".zip" ? DecompressGzip(BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath("", false), tfilename)) : tfilename);
                        if (string.IsNullOrWhiteSpace(tcFilepath))
                            return "Error Occured While Copying File";
                    }
                    else
                    {
                        // The existence test comes before DownloadSource. A missing file therefore
                        // always reports "File not Found.", while an existing file outside the
                        // download folder throws from DownloadSource.
                        if (!System.IO.File.Exists(tOrignalfilename))
                            return "File not Found.";
                        // Copying with overwrite set replaces an existing file of the same name in
                        // the download folder.
                        System.IO.File.Copy(DownloadSource(tOrignalfilename), ResolveDownloadTarget(tfilename), true);
                    }
                    // Logs the file path used for the import under this method's name before the
                    // entry is built.
                    BLL.bllBase.WriteLog("ImportHavalaRates", tcFilepath, "Important: send file to LD FAO", true, true);
                    // TCEXCHMARGINFILE keeps only the file-name part. The numeric and date strings
                    // are converted here, so malformed text throws a FormatException that the
                    // catch reports. A null string converts to 0 or DateTime.MinValue.
                    objExchSpanMarginSCs.Add(new ExchSpanMarginSC
                    {
                        Nselect = true,
                        OPERATION = tOPERATION,
                        TCEXCHMARGINFILE = System.IO.Path.GetFileName(tcFilepath),
                        Cproddesc = tCproddesc,
                        EXCHCODE = tEXCHCODE,
                        GROUPCODE = tGROUPCODE,
                        GROUPNAME = tGROUPNAME.Trim(),
                        VALLAN = Convert.ToInt32(tVALLAN),
                        NVALUFACTR = Convert.ToDouble(tNVALUFACTR),
                        NPREVYRSETT = Convert.ToDouble(tNPREVYRSETT),
                        tcOriginalPath = tcOriginalPath,
                        DOPDATE = Convert.ToDateTime(tdTransactiondate)
                    });

                }
                else
                {
                    // DownloadSource requires the folder to lie strictly inside the download
                    // folder. GetFiles lists only its top-level files, and an empty folder sends
                    // an empty list to the import.
                    var tcFilepath = Directory.GetFiles(DownloadSource(tOrignalfilename));
                    foreach (var i in tcFilepath)
                    {
                        // The target is the bare file name, so each copy lands directly in the
                        // download folder. Files with the same name overwrite one another.
                        System.IO.File.Copy(i, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath("", false), new FileInfo(i).Name), true);
                        objExchSpanMarginSCs.Add(new ExchSpanMarginSC
                        {
                            Nselect = true,
                            OPERATION = tOPERATION,
                            TCEXCHMARGINFILE = new FileInfo(i).Name,
                            Cproddesc = tCproddesc,
                            EXCHCODE = tEXCHCODE,
                            GROUPCODE = tGROUPCODE,
                            GROUPNAME = tGROUPNAME.Trim(),
                            VALLAN = Convert.ToInt32(tVALLAN),
                            NVALUFACTR = Convert.ToDouble(tNVALUFACTR),
                            NPREVYRSETT = Convert.ToDouble(tNPREVYRSETT),
                            tcOriginalPath = i,
                            DOPDATE = Convert.ToDateTime(tdTransactiondate)
                        });
                    }
                }
                // Only rMsg is checked. The returned clsZipFile does not affect the reply.
                clsZipFile _Retdata = new bllBasketBreakup(objLogin).getHavalaCopy(objExchSpanMarginSCs, ref rMsg);
                if (!string.IsNullOrWhiteSpace(rMsg))
                    return "Error :" + rMsg;
                else
                    return "Success.";
            }
            catch (Exception ex)
            {
                // Unlike the margin endpoints, this returns the raw message and stack trace
                // without the ErrorStatement format.
                return string.Format("{0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Imports illiquid scrip files. Each entry carries the copied file name, the exchange code
        /// and the two scrip flags parsed as integers. The entries go to ImportIlliquid with the
        /// stored procedure name "sp_ImportExchange" and the transaction date.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportIlliquidScrips(string tFinancialYear, string tFirmNumber, string tExchCode, string tNAPPROVEDSCRIPS, string tNCOLLSCRIPS, string tdTransactiondate,string tfilename, string tOrignalfilename)
        {
            try
            {
                modUser objLogin = new modUser()
                {
                    UserName = BLL.bllBase.WebConfigVal(null, "LoanUser").ToUpper(),
                    Password = BLL.bllBase.WebConfigVal(null, "LoanPassword"),
                    DataString = BLL.bllBase.WebConfigVal(null, "LoanDatabase"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };
                string rMsg = string.Empty;
                var objExchSpanMarginSCs = new List<ExchSpanMarginSC>();

                if (!string.IsNullOrWhiteSpace(tfilename))
                {
                    // The existence test precedes DownloadSource, as in the other single-file
                    // branches, so a missing file never reaches the folder check.
                    if (!System.IO.File.Exists(tOrignalfilename))
                        return "File not Found.";
                    System.IO.File.Copy(DownloadSource(tOrignalfilename), ResolveDownloadTarget(tfilename), true);
                    // NEWFILENAME is the caller's tfilename as given, not the resolved target
                    // path.
                    objExchSpanMarginSCs.Add(new ExchSpanMarginSC
                    {
                        Nselect = true,
                        NEWFILENAME = tfilename,
                        EXCHCODE = tExchCode,
                        NAPPROVEDSCRIPS = Convert.ToInt32(tNAPPROVEDSCRIPS),
                        NCOLLSCRIPS = Convert.ToInt32(tNCOLLSCRIPS),
                        tcOriginalPath = tOrignalfilename
                       
                    });

                }
                else
                {
                    // In folder mode each file keeps its own name as NEWFILENAME, and
                    // tcOriginalPath holds the full source path.
                    var tcFilepath = Directory.GetFiles(DownloadSource(tOrignalfilename));
                    foreach (var i in tcFilepath)
                    {
                        System.IO.File.Copy(i, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath("", false), new FileInfo(i).Name), true);
                        objExchSpanMarginSCs.Add(new ExchSpanMarginSC
                        {
                            Nselect = true,
                            NEWFILENAME = new FileInfo(i).Name,
                            EXCHCODE = tExchCode,
                            NAPPROVEDSCRIPS = Convert.ToInt32(tNAPPROVEDSCRIPS),
                            NCOLLSCRIPS = Convert.ToInt32(tNCOLLSCRIPS),
                            tcOriginalPath = i
                        });
                    }
                }

                // The stored procedure is named by a string literal, and the parsed transaction
                // date applies to every entry.
                clsZipFile _Retdata = new bllImportExchange(objLogin).ImportIlliquid(objExchSpanMarginSCs, "sp_ImportExchange", Convert.ToDateTime(tdTransactiondate), ref rMsg);
                if (!string.IsNullOrWhiteSpace(rMsg))
                    return "Error :" + rMsg;
                else
                    return "Success.";
            }
            catch (Exception ex)
            {
                return string.Format("{0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Imports NAV detail files. Entries carry the file name, exchange code and operation, with
        /// no date, and go to ImportNavDetails with "Sp_ImportNavDetails".
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportNAVDetails(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, string tfilename, string tOrignalfilename)
        {
            try
            {
                modUser objLogin = new modUser()
                {
                    UserName = BLL.bllBase.WebConfigVal(null, "LoanUser").ToUpper(),
                    Password = BLL.bllBase.WebConfigVal(null, "LoanPassword"),
                    DataString = BLL.bllBase.WebConfigVal(null, "LoanDatabase"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };
                string rMsg = string.Empty;
                var objExchSpanMarginSCs = new List<ExchSpanMarginSC>();
                if (!string.IsNullOrWhiteSpace(tfilename))
                {
                    if (!System.IO.File.Exists(tOrignalfilename))
                        return "File not Found.";
                    // Same copy rule as the other single-file branches: the source must lie under
                    // the download folder and the target must resolve inside it.
                    System.IO.File.Copy(DownloadSource(tOrignalfilename), ResolveDownloadTarget(tfilename), true);
                    objExchSpanMarginSCs.Add(new ExchSpanMarginSC
                    {
                        Nselect = true,
                        NEWFILENAME = tfilename,
                        EXCHCODE = tExchCode,
                        OPERATION = tOperation,
                        tcOriginalPath = tOrignalfilename

                    });

                }
                else
                {
                    var tcFilepath = Directory.GetFiles(DownloadSource(tOrignalfilename));
                    foreach (var i in tcFilepath)
                    {
                        System.IO.File.Copy(i, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath("", false), new FileInfo(i).Name), true);
                        objExchSpanMarginSCs.Add(new ExchSpanMarginSC
                        {
                            Nselect = true,
                            NEWFILENAME = new FileInfo(i).Name,
                            EXCHCODE = tExchCode,
                            OPERATION = tOperation,
                            tcOriginalPath = i

                        });
                    }
                }
                // rMsg alone decides the reply. The returned clsZipFile is not examined.
                clsZipFile _Retdata = new bllImportExchange(objLogin).ImportNavDetails(objExchSpanMarginSCs, "Sp_ImportNavDetails", ref rMsg);
                if (!string.IsNullOrWhiteSpace(rMsg))
                    return "Error :" + rMsg;
                else
                    return "Success.";
            }
            catch (Exception ex)
            {
                return string.Format("{0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Imports ad hoc amount files by calling ImportAdhocFile once per copied file instead of
        /// building an entry list. Stockhold is parsed as an integer and then as a boolean: "0"
        /// gives false and any other integer gives true.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportAdhocAmount(string tFinancialYear, string tFirmNumber, string Stockhold,string tfilename, string tOrignalfilename)
        {
            try
            {
                modUser objLogin = new modUser()
                {
                    UserName = BLL.bllBase.WebConfigVal(null, "LoanUser").ToUpper(),
                    Password = BLL.bllBase.WebConfigVal(null, "LoanPassword"),
                    DataString = BLL.bllBase.WebConfigVal(null, "LoanDatabase"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };
                string rMsg = string.Empty;
                if (!string.IsNullOrWhiteSpace(tfilename))
                {
                    if (!System.IO.File.Exists(tOrignalfilename))
                        return "File not Found.";
                    // The file is copied before the import call, which then receives tfilename and
                    // the original path.
                    System.IO.File.Copy(DownloadSource(tOrignalfilename), ResolveDownloadTarget(tfilename), true);
                    string Msg = new BLLAdhocAmtImp(objLogin).ImportAdhocFile(tfilename, "Sp_ImportAdhocData", tOrignalfilename, Convert.ToBoolean(Convert.ToInt32(Stockhold)), ref rMsg);
                  
                }
                else
                {
                    var tcFilepath = Directory.GetFiles(DownloadSource(tOrignalfilename));
                    // The same rMsg is passed to every call, so the check after the loop sees its
                    // value after the last file's import.
                    foreach (var i in tcFilepath)
                    {
                        System.IO.File.Copy(i, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath("", false), new FileInfo(i).Name), true);
                        string Msg = new BLLAdhocAmtImp(objLogin).ImportAdhocFile(new FileInfo(i).Name, "Sp_ImportAdhocData", i, Convert.ToBoolean(Convert.ToInt32(Stockhold)), ref rMsg);
                        
                    }
                }
                if (!string.IsNullOrWhiteSpace(rMsg))
                    return "Error :" + rMsg;
                else
                    return "Success.";
            }
            catch (Exception ex)
            {
                return string.Format("{0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Imports no-delivery files. Entries carry the exchange code, group code and name, and the
        /// VALLAN number parsed from text. They go to getNoDmtDelivery with the transaction date.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportNoDeliveryFiles(string tFinancialYear, string tFirmNumber, string tExchCode, string tGROUPCODE, string tGROUPNAME, string tVALLAN, string tdTransactiondate,string tfilename, string tOrignalfilename)
        {
            try
            {
                modUser objLogin = new modUser()
                {
                    UserName = BLL.bllBase.WebConfigVal(null, "LoanUser").ToUpper(),
                    Password = BLL.bllBase.WebConfigVal(null, "LoanPassword"),
                    DataString = BLL.bllBase.WebConfigVal(null, "LoanDatabase"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };
                string rMsg = string.Empty;
                var objExchSpanMarginSCs = new List<ExchSpanMarginSC>();
                if (!string.IsNullOrWhiteSpace(tfilename))
                {
                    if (!System.IO.File.Exists(tOrignalfilename))
                        return "File not Found.";
                    // The copy happens only after the source passes both the existence test and
                    // DownloadSource.
                    System.IO.File.Copy(DownloadSource(tOrignalfilename), ResolveDownloadTarget(tfilename), true);
                    objExchSpanMarginSCs.Add(new ExchSpanMarginSC
                    {
                        Nselect = true,
                        NEWFILENAME = tfilename,
                        EXCHCODE = tExchCode,
                        GROUPCODE = tGROUPCODE,
                        GROUPNAME = tGROUPNAME,
                        VALLAN = Convert.ToInt32(tVALLAN),
                        tcOriginalPath = tOrignalfilename
                    });

                }
                else
                {
                    // An empty or missing folder yields no entries, or an exception from GetFiles
                    // that the catch reports.
                    var tcFilepath = Directory.GetFiles(DownloadSource(tOrignalfilename));
                    foreach (var i in tcFilepath)
                    {
                        System.IO.File.Copy(i, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath("", false), new FileInfo(i).Name), true);
                        objExchSpanMarginSCs.Add(new ExchSpanMarginSC
                        {
                            Nselect = true,
                            NEWFILENAME = new FileInfo(i).Name,
                            EXCHCODE = tExchCode,
                            GROUPCODE = tGROUPCODE,
                            GROUPNAME = tGROUPNAME,
                            VALLAN = Convert.ToInt32(tVALLAN),
                            tcOriginalPath = i
                        });
                    }
                }
                clsZipFile _Retdata = new bllBasketBreakup(objLogin).getNoDmtDelivery(objExchSpanMarginSCs, Convert.ToDateTime(tdTransactiondate), ref rMsg);
                if (!string.IsNullOrWhiteSpace(rMsg))
                    return "Error :" + rMsg;
                else
                    return "Success.";
            }
            catch (Exception ex)
            {
                return string.Format("{0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Imports SEBI MTF scrip files by calling GetSebiMtfdata for each copied file name with
        /// the exchange code and operation.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportSEBIMTFScrips(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, string tfilename, string tOrignalfilename)
        {
            try
            {
                modUser objLogin = new modUser()
                {
                    UserName = BLL.bllBase.WebConfigVal(null, "LoanUser").ToUpper(),
                    Password = BLL.bllBase.WebConfigVal(null, "LoanPassword"),
                    DataString = BLL.bllBase.WebConfigVal(null, "LoanDatabase"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };
                string rMsg = string.Empty;
                if (!string.IsNullOrWhiteSpace(tfilename))
                {
                    if (!System.IO.File.Exists(tOrignalfilename))
                        return "File not Found.";
                    // GetSebiMtfdata receives tfilename, the name the file was copied to, not the
                    // original path.
                    System.IO.File.Copy(DownloadSource(tOrignalfilename), ResolveDownloadTarget(tfilename), true);
                    var u = new bllDelSebiPayout(objLogin).GetSebiMtfdata(tExchCode, tfilename, tOperation,ref rMsg);

                }
                else
                {
                    var tcFilepath = Directory.GetFiles(DownloadSource(tOrignalfilename));
                    foreach (var i in tcFilepath)
                    {
                        System.IO.File.Copy(i, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath("", false), new FileInfo(i).Name), true);
                        // Every call shares rMsg, so the final reply reflects its value after the
                        // last file.
                        var tru = new bllDelSebiPayout(objLogin).GetSebiMtfdata(tExchCode, new FileInfo(i).Name, tOperation, ref rMsg);
                    }
                }
                if (!string.IsNullOrWhiteSpace(rMsg))
                    return "Error :" + rMsg;
                else
                    return "Success.";
            }
            catch (Exception ex)
            {
                return string.Format("{0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Imports commodity position files. Each entry adds the permitted segment and the
        /// execution date parsed from tDEXCUTIONDT, and the list goes to ImportExchange with
        /// "Sp_ImportCommodityPosition".
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportCommodityPosition(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, string tGroupName, string tGroupCode, string tVallan, string tCSEGMENTPERMITTED, string tDEXCUTIONDT, string tfilename, string tOrignalfilename)
        {
            try
            {
                modUser objLogin = new modUser()
                {
                    UserName = BLL.bllBase.WebConfigVal(null, "LoanUser").ToUpper(),
                    Password = BLL.bllBase.WebConfigVal(null, "LoanPassword"),
                    DataString = BLL.bllBase.WebConfigVal(null, "LoanDatabase"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };
                string rMsg = string.Empty;
                var objExchSpanMarginSCs = new List<ExchSpanMarginSC>();
                if (!string.IsNullOrWhiteSpace(tfilename))
                {

                    if (!System.IO.File.Exists(tOrignalfilename))
                        return "File not Found.";
                    System.IO.File.Copy(DownloadSource(tOrignalfilename), ResolveDownloadTarget(tfilename), true);
                    // The execution date is converted while the entry is built. Malformed date
                    // text throws before the import runs.
                    objExchSpanMarginSCs.Add(new ExchSpanMarginSC
                    {
                        Nselect = true,
                        EXCHCODE = tExchCode,
                        OPERATION = tOperation,
                        GROUPNAME = tGroupName,
                        GROUPCODE = tGroupCode,
                        VALLAN = Convert.ToInt32(tVallan),
                        CSEGMENTPERMITTED = tCSEGMENTPERMITTED,
                        NEWFILENAME = tfilename,
                        tcOriginalPath = tOrignalfilename,
                        DEXCUTIONDT = Convert.ToDateTime(tDEXCUTIONDT)
                    });
                }
                else
                {
                    var tcFilepath = Directory.GetFiles(DownloadSource(tOrignalfilename));
                    foreach (var i in tcFilepath)
                    {
                        System.IO.File.Copy(i, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath("", false), new FileInfo(i).Name), true);
                        objExchSpanMarginSCs.Add(new ExchSpanMarginSC
                        {
                            Nselect = true,
                            EXCHCODE = tExchCode,
                            OPERATION = tOperation,
                            GROUPNAME = tGroupName,
                            GROUPCODE = tGroupCode,
                            VALLAN = Convert.ToInt32(tVallan),
                            CSEGMENTPERMITTED = tCSEGMENTPERMITTED,
                            NEWFILENAME = new FileInfo(i).Name,
                            tcOriginalPath = i,
                            DEXCUTIONDT = Convert.ToDateTime(tDEXCUTIONDT)
                        });
                    }
                }
                // The import's return value is not kept, so only rMsg decides the reply.
                new bllImportExchange(objLogin).ImportExchange(objExchSpanMarginSCs, "Sp_ImportCommodityPosition", ref rMsg);
                if (!string.IsNullOrWhiteSpace(rMsg))
                    return "Error :" + rMsg;
                else
                    return "Success.";
            }
            catch (Exception ex)
            {
                return string.Format("{0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Joins the name onto the download folder and throws unless the full path of the result
        /// starts with the folder's full path plus a separator. It returns the joined path, not the
        /// expanded one. Example: with base C:\dl, "x.txt" passes, while "..\x.txt" expands to
        /// C:\x.txt and throws.
        /// </summary>
        private static string ResolveDownloadTarget(string fileName)
        {
            string baseDir = BLL.bllBase.getDownloadPath("", false);
            string target = BLL.bllBase.PathCombine(baseDir, fileName);
            // An empty download path falls back to the current directory, the same fallback
            // IsUnderDownloadFolder uses.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // Adding the separator keeps a sibling folder such as C:\dl2 from matching the prefix
            // C:\dl.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(target).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name.");
            return target;
        }
    }
}
