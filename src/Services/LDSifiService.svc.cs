/*
 * Exposes WCF operations, reached by HTTP GET, that import bank-statement, market-rate, STT,
 * exchange-obligation, POA/beneficiary stock and VAR margin files through the BLL import classes.
 * Each import builds a modUser from three web.config values plus the caller's financial year and
 * firm number, then runs in one of two modes. With a file name given, it checks that the original
 * path exists, copies the file into the download area and imports that one file. With the name
 * blank, it lists files under DownloadSource(tOrignalfilename), copies each one and imports them.
 * Results come back as "{}" on success or as plain message text, with exceptions caught and
 * returned as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using Model;
using BLL;


namespace FenraTo.Web.Services
{
    /// <summary>
    /// The LDSifiService Service class. 
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]  //This is required for the service to know about ASP.NET Session state. We must refer to this class to avoid the 'session state not available' error.
    public partial class LDSifiService : ILDSifiService
    {

        /// <summary>
        /// Holds no fields, so no state carries between calls; every operation builds its own
        /// modUser and business-layer object.
        /// </summary>
        public LDSifiService()
        {
        }

        /// <summary>
        /// The response is JSON-formatted, but the string is built by hand here rather than
        /// serialised from an object.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]

        public string GetDatabase()
        {
            // Places the three web.config values that every import uses for modUser into a JSON
            // object, in the same order. OrgDBString holds SifiDbUserName upper-cased, Password
            // holds SifiUserName, and DataString holds SifiUserPassword.
            String result = "{\"OrgDBString\":\"" + BLL.bllBase.WebConfigVal(null, "SifiDbUserName").ToUpper() + "\"," +
                "\"Password\":\"" + BLL.bllBase.WebConfigVal(null, "SifiUserName") + "\"," +
                "\"DataString\" : \"" + BLL.bllBase.WebConfigVal(null, "SifiUserPassword") + "\"}";

            return result;
        }


        /// <summary>
        /// Imports bank reconciliation statements. All arguments arrive as query-string text.
        /// tDBANKRECOIMPORTDATE is parsed with Convert.ToDateTime under the server culture, and a
        /// bad value throws a FormatException that the catch block turns into an error string.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportBankReconcilationFiles(string tFinancialYear, string tFirmNumber, string tCACCOUNTNO, string tcBankcode, string tCFILENAME,
                                string tDBANKRECOIMPORTDATE, string tFileType, string tOOWNCODE, string tOrignalfilename)
        {
            try
            {
                // Credentials come from the same three web.config keys as GetDatabase. Only the
                // financial year and firm number come from the caller and select the data the
                // business layer works on.
                Model.modUser ObjWebMenu = new modUser();
                ObjWebMenu.UserName = BLL.bllBase.WebConfigVal(null, "SifiDbUserName").ToUpper();
                ObjWebMenu.Password = BLL.bllBase.WebConfigVal(null, "SifiUserName");
                ObjWebMenu.DataString = BLL.bllBase.WebConfigVal(null, "SifiUserPassword");
                ObjWebMenu.FinancialYear = tFinancialYear;
                ObjWebMenu.FirmNumber = tFirmNumber;

                Model.clsZipFile ZipFile;

                string lcErrormsg = string.Empty;
                // Collects one BankRecoImportSC row per file to import. The list is passed to
                // Bankstmtimpo in a single call after both branches.
                List<Model.BankRecoImportSC> lcac = new List<Model.BankRecoImportSC>();

                bllBankRecoImport bllobj = new bllBankRecoImport(ObjWebMenu);

                // A non-blank tCFILENAME selects single-file mode. A blank or whitespace one
                // switches to the directory scan below.
                if (!String.IsNullOrWhiteSpace(tCFILENAME))
                {

                    // The existence check runs on tOrignalfilename itself, although the copy reads
                    // from DownloadSource(tOrignalfilename).
                    if (System.IO.File.Exists(tOrignalfilename) == false)
                    {
                        return "File path doesn't exist in server.";
                    }

                    // The third argument, true, overwrites any file already at the destination, so
                    // re-sending the same name replaces the earlier copy.
                    System.IO.File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tCFILENAME), true);

                    // CFILENAME and NEWFILENAME both take the caller's name, while
                    // tcOrignalfilename keeps the source path for the business layer.
                    lcac.Add(new Model.BankRecoImportSC()
                    {
                        CACCOUNTNO = tCACCOUNTNO,
                        CBANKNAME = tcBankcode,
                        CFILENAME = tCFILENAME,
                        DBANKRECOIMPORTDATE = Convert.ToDateTime(tDBANKRECOIMPORTDATE),
                        FileType = tFileType,
                        NEWFILENAME = tCFILENAME,
                        NSelect = true,
                        OOWNCODE = tOOWNCODE,
                        tcOrignalfilename = tOrignalfilename
                    });

                }
                else
                {
                    // Directory.GetFiles returns only files, not subfolders. It throws if the path
                    // is missing, and the catch block reports that as an error.
                    string[] files = System.IO.Directory.GetFiles(DownloadSource(tOrignalfilename));

                    foreach (string file in files)
                    {
                        // The replacement collapses each pair of backslashes into one before the
                        // lookup. For example, "D:\\in\\a.txt" written with doubled separators
                        // becomes "D:\in\a.txt". Files already recorded for this file type and
                        // date are skipped and are neither copied nor imported.
                        if (bllobj.CheckIsFileImported(tFileType, Convert.ToDateTime(tDBANKRECOIMPORTDATE), file.Replace("\\\\", "\\")) == false)
                        {
                            // Copies into the download path under the bare file name. Two source
                            // files with the same name in one run would overwrite each other
                            // there.
                            System.IO.File.Copy(file, bllBase.PathCombine(bllBase.getDownloadPath("", false), (new System.IO.FileInfo(file)).Name), true);

                            lcac.Add(new Model.BankRecoImportSC()
                            {
                                CACCOUNTNO = tCACCOUNTNO,
                                CBANKNAME = tcBankcode,
                                CFILENAME = new System.IO.FileInfo(file).Name,
                                DBANKRECOIMPORTDATE = Convert.ToDateTime(tDBANKRECOIMPORTDATE),
                                FileType = tFileType,
                                NEWFILENAME = new System.IO.FileInfo(file).Name,
                                NSelect = true,
                                OOWNCODE = tOOWNCODE,
                                tcOrignalfilename = file
                            });
                        }
                    }
                }

                // An empty list means either that the directory had no files or that every file
                // was already imported. Either way the business layer is not called.
                if (lcac.Count > 0)
                {
                    // The error text comes back through the out parameter rather than an
                    // exception, so it is checked explicitly below.
                    ZipFile = bllobj.Bankstmtimpo(lcac, out lcErrormsg);

                    // The returned zip stream is decompressed into a ListContainer before the
                    // error text is checked. An exception at this step goes to the catch block
                    // instead of the lcErrormsg branch.
                    Model.ListContainer ReceiveData = Compressor.DecompExecute<Model.ListContainer>(ZipFile.ZipStream, "");

                    if (!string.IsNullOrWhiteSpace(lcErrormsg))
                    {
                        return "Error :" + lcErrormsg;
                    }
                }
                else
                {
                    // Only reachable in directory mode, because single-file mode always adds one
                    // row or returns earlier.
                    return "Latest file not available";
                }

                return "{}";
            }
            catch (Exception ex)
            {
                // Failures come back as a normal string response, not as a WCF fault. The message
                // is followed by a newline and the full stack trace.
                return string.Format("Error : {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }


        /// <summary>
        /// Imports closing market rates. tNAddToHavala and tNAddToOblig are expected as integer
        /// text and become booleans through ToInt32 then ToBoolean, so "0" gives false and "1" or
        /// "2" gives true. A non-numeric value throws.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportClosingMarketRates(string tFinancialYear, string tFirmNumber, string tCEXCHANGE, string tCSEGMENTPERMITTED, string tCOPERATION,
                                 string tCBOOKTYPECODE, string tNSettlement, string tCFILETYPE, string tNAddToHavala, string tNAddToOblig, string tCBOOKTYPE,
                                 string tdTransactiondate, string tcFilename, string tOrignalfilename)
        {
            try
            {
                Model.modUser ObjWebMenu = new modUser();
                ObjWebMenu.UserName = BLL.bllBase.WebConfigVal(null, "SifiDbUserName").ToUpper();
                ObjWebMenu.Password = BLL.bllBase.WebConfigVal(null, "SifiUserName");
                ObjWebMenu.DataString = BLL.bllBase.WebConfigVal(null, "SifiUserPassword");
                ObjWebMenu.FinancialYear = tFinancialYear;
                ObjWebMenu.FirmNumber = tFirmNumber;

                String tcErrormsg = string.Empty;
                List<Model.ModClMktBkpTyp> tlcMktRate = new List<Model.ModClMktBkpTyp>();

                // Unlike the bank import, the directory mode here does no already-imported check,
                // and every file found is copied and added.
                if (!String.IsNullOrWhiteSpace(tcFilename))
                {

                    if (System.IO.File.Exists(tOrignalfilename) == false)
                    {
                        return "File path doesn't exist in server.";
                    }

                    System.IO.File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tcFilename), true);

                    tlcMktRate.Add(new Model.ModClMktBkpTyp()
                    {
                        CNEWFILENAME = tcFilename,
                        CEXCHANGE = tCEXCHANGE,
                        CSEGMENTPERMITTED = tCSEGMENTPERMITTED,
                        COPERATION = tCOPERATION,
                        DTRANDATE = Convert.ToDateTime(tdTransactiondate),
                        CBOOKTYPECODE = tCBOOKTYPECODE,
                        CFILETYPE = tCFILETYPE,
                        NAddToHavala = Convert.ToBoolean(Convert.ToInt32(tNAddToHavala)),
                        NAddToOblig = Convert.ToBoolean(Convert.ToInt32(tNAddToOblig)),
                        NSettlement = Convert.ToInt32(tNSettlement),
                        CBOOKTYPE = tCBOOKTYPE,
                        CORIGINALFileName = tOrignalfilename
                    });

                }
                else
                {
                    // Each file gets its own ModClMktBkpTyp row carrying the same exchange,
                    // segment, book type and settlement values. Only the file name and original
                    // path differ between rows.
                    string[] files = System.IO.Directory.GetFiles(DownloadSource(tOrignalfilename));

                    foreach (string file in files)
                    {
                        // Overwrites any same-named file already in the download path.
                        System.IO.File.Copy(file, bllBase.PathCombine(bllBase.getDownloadPath("", false), (new System.IO.FileInfo(file)).Name), true);

                        tlcMktRate.Add(new Model.ModClMktBkpTyp()
                        {
                            CNEWFILENAME = new System.IO.FileInfo(file).Name,
                            CEXCHANGE = tCEXCHANGE,
                            CSEGMENTPERMITTED = tCSEGMENTPERMITTED,
                            COPERATION = tCOPERATION,
                            DTRANDATE = Convert.ToDateTime(tdTransactiondate),
                            CBOOKTYPECODE = tCBOOKTYPECODE,
                            CFILETYPE = tCFILETYPE,
                            NAddToHavala = Convert.ToBoolean(Convert.ToInt32(tNAddToHavala)),
                            NAddToOblig = Convert.ToBoolean(Convert.ToInt32(tNAddToOblig)),
                            NSettlement = Convert.ToInt32(tNSettlement),
                            CBOOKTYPE = tCBOOKTYPE,
                            CORIGINALFileName = file
                        });

                    }

                }

                // Constructed after the list is built. An empty directory therefore still reaches
                // GetImportMktRate, with an empty list.
                bllClMktRateImp bllobj = new bllClMktRateImp(ObjWebMenu);

                // tcErrormsg is passed by ref and is the only failure signal checked. The returned
                // clsZipFile is not read.
                clsZipFile ZipFile = bllobj.GetImportMktRate(string.Empty, "",
                                                                tlcMktRate,
                                                                ref tcErrormsg);

                if (!string.IsNullOrWhiteSpace(tcErrormsg))
                {
                    return "Error :" + tcErrormsg;
                }
                else
                {
                    return "{}";
                }
            }
            catch (Exception ex)
            {
                return string.Format("Error : {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }




        /// <summary>
        /// Imports STT files as ExchSpanMarginSC rows through the shared exchange importer in "STT"
        /// mode. tVALLAN and tNOMNESYSFILE must be integer text, and tdTransactiondate must be
        /// parseable as a date.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportSTTFiles(string tFinancialYear, string tFirmNumber, string tEXCHCODE, string tOPERATION, string tGROUPNAME,
                                string tVALLAN, string tCSEGMENTPERMITTED, string tNOMNESYSFILE, string tGROUPCODE,
                                string tdTransactiondate, string tfilename, string tOrignalfilename)
        {
            try
            {
                Model.modUser ObjWebMenu = new modUser();
                ObjWebMenu.UserName = BLL.bllBase.WebConfigVal(null, "SifiDbUserName").ToUpper();
                ObjWebMenu.Password = BLL.bllBase.WebConfigVal(null, "SifiUserName");
                ObjWebMenu.DataString = BLL.bllBase.WebConfigVal(null, "SifiUserPassword");
                ObjWebMenu.FinancialYear = tFinancialYear;
                ObjWebMenu.FirmNumber = tFirmNumber;


                String tcErrormsg = string.Empty;
                List<Model.ExchSpanMarginSC> ObjSC = new List<ExchSpanMarginSC>();

                // Single-file mode builds one row marked selected. Directory mode adds one
                // selected row per file found.
                if (!String.IsNullOrWhiteSpace(tfilename))
                {

                    if (System.IO.File.Exists(tOrignalfilename) == false)
                    {
                        return "File path doesn't exist in server.";
                    }

                    System.IO.File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tfilename), true);
                    // NEWFILENAME is the name the copy was saved under, and tcOriginalPath keeps
                    // the caller's source path.
                    ObjSC.Add(new Model.ExchSpanMarginSC()
                    {
                        Nselect = true,
                        EXCHCODE = tEXCHCODE,
                        OPERATION = tOPERATION,
                        GROUPNAME = tGROUPNAME,
                        GROUPCODE = tGROUPCODE,
                        VALLAN = Convert.ToInt32(tVALLAN),
                        CSEGMENTPERMITTED = tCSEGMENTPERMITTED,
                        NEWFILENAME = tfilename,
                        NOMNESYSFILE = Convert.ToInt32(tNOMNESYSFILE),
                        tcOriginalPath = tOrignalfilename,
                        DOPDATE = Convert.ToDateTime(tdTransactiondate)
                    });

                }
                else
                {
                    // Every file in the directory is imported. There is no check against files
                    // imported earlier.
                    string[] files = System.IO.Directory.GetFiles(DownloadSource(tOrignalfilename));

                    foreach (string file in files)
                    {
                        System.IO.File.Copy(file, bllBase.PathCombine(bllBase.getDownloadPath("", false), (new System.IO.FileInfo(file)).Name), true);

                        ObjSC.Add(new Model.ExchSpanMarginSC()
                        {
                            Nselect = true,
                            EXCHCODE = tEXCHCODE,
                            OPERATION = tOPERATION,
                            GROUPNAME = tGROUPNAME,
                            GROUPCODE = tGROUPCODE,
                            VALLAN = Convert.ToInt32(tVALLAN),
                            CSEGMENTPERMITTED = tCSEGMENTPERMITTED,
                            NEWFILENAME = new System.IO.FileInfo(file).Name,
                            NOMNESYSFILE = Convert.ToInt32(tNOMNESYSFILE),
                            tcOriginalPath = file,
                            DOPDATE = Convert.ToDateTime(tdTransactiondate)
                        });

                    }
                }

                bllImportExchange bllobj = new bllImportExchange(ObjWebMenu);
                // "STT" tells ImportExchange which exchange import to run. The same class handles
                // "FTPGATE" and "VARC" in the methods below.
                clsZipFile ZipFile = bllobj.ImportExchange(ObjSC, "STT", ref tcErrormsg);

                if (!string.IsNullOrWhiteSpace(tcErrormsg))
                {
                    return "Error :" + tcErrormsg;
                }
                else
                {
                    return "{}";
                }
            }
            catch (Exception ex)
            {
                return string.Format("Error : {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }







        /// <summary>
        /// Imports an exchange obligation file. Unlike the other imports, it does not build a new
        /// row: it starts from settlement rows that the business layer returns for "FTPGATE" on the
        /// transaction date. In directory mode it imports one file per ImportExchange call.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportExchangeObligation(string tFinancialYear, string tFirmNumber, string tEXCHCODE, string tOPERATION, string tGROUPNAME,
                                        string tVALLAN, string tCSEGMENTPERMITTED, string tNOMNESYSFILE, string tGROUPCODE,
                                        string tdTransactiondate, string tfilename, string tOrignalfilename)
        {
            try
            {
                Model.modUser ObjWebMenu = new modUser();
                ObjWebMenu.UserName = BLL.bllBase.WebConfigVal(null, "SifiDbUserName").ToUpper();
                ObjWebMenu.Password = BLL.bllBase.WebConfigVal(null, "SifiUserName");
                ObjWebMenu.DataString = BLL.bllBase.WebConfigVal(null, "SifiUserPassword");
                ObjWebMenu.FinancialYear = tFinancialYear;
                ObjWebMenu.FirmNumber = tFirmNumber;


                String tcErrormsg = string.Empty;
                List<Model.ExchSpanMarginSC> ObjSC = new List<ExchSpanMarginSC>();


                bllImportExchange bllobj = new bllImportExchange(ObjWebMenu);

                // Fetches the candidate settlement rows for the date. The caller's exchange, group
                // and operation then pick among them.
                List<Model.ExchSpanMarginSC> ObjExchRow = bllobj.getSettlement("FTPGATE", Convert.ToDateTime(tdTransactiondate));

                if (ObjExchRow.Count > 0)
                {
                    // All three codes must match exactly, with case-sensitive string equality.
                    ObjSC = ObjExchRow.Where(c => c.EXCHCODE == tEXCHCODE && c.GROUPCODE == tGROUPCODE && c.OPERATION == tOPERATION).ToList();
                }
                else
                {
                    return "Selected data was not able to find.";
                }
                
                // Both an empty settlement list and a filter with no matches return the same
                // message.
                if (ObjSC.Count < 1)
                {
                    return "Selected data was not able to find.";
                }

                // Only ObjSC[0] is updated with file details. Any further matching rows are passed
                // to ImportExchange as getSettlement returned them.
                if (!String.IsNullOrWhiteSpace(tfilename))
                {
                    if (System.IO.File.Exists(tOrignalfilename) == false)
                    {
                        return "File path doesn't exist in server.";
                    }

                    System.IO.File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tfilename), true);
                    // The first row is marked selected and points at the copied file name and the
                    // original path.
                    ObjSC[0].Nselect = true;
                    ObjSC[0].NEWFILENAME = tfilename;
                    ObjSC[0].tcMainFilename = tOrignalfilename;
                    ObjSC[0].NOMNESYSFILE = Convert.ToInt32(tNOMNESYSFILE);
                    ObjSC[0].tcOriginalPath = tOrignalfilename;
                    ObjSC[0].DOPDATE =  Convert.ToDateTime(tdTransactiondate);
                }
                else
                {
                    // Reuses the single row for each file, so each file must be imported before
                    // the row is overwritten for the next one.
                    string[] files = System.IO.Directory.GetFiles(DownloadSource(tOrignalfilename));

                    foreach (string file in files)
                    {
                        // For every file after the first, the row still holds the previous file's
                        // details, so it is imported here before being reset. Trace with files A,
                        // B and C: at A the row is set to A; at B, A is imported and the row is
                        // set to B; at C, B is imported and the row is set to C. The call after
                        // the loop then imports C.
                        if (file != files[0])
                        {
                            // Stops at the first failure, so later files in the directory stay
                            // copied but not imported.
                            bllobj.ImportExchange(ObjSC, "FTPGATE", ref tcErrormsg);
                            if (!string.IsNullOrWhiteSpace(tcErrormsg))
                            {
                                return "Error :" + tcErrormsg;
                            }
                        }

                        // The copy happens after the previous file's import, using the same
                        // overwrite rule as the other imports.
                        System.IO.File.Copy(file, bllBase.PathCombine(bllBase.getDownloadPath("", false), (new System.IO.FileInfo(file)).Name), true);

                        ObjSC[0].Nselect = true;
                        ObjSC[0].NEWFILENAME = new System.IO.FileInfo(file).Name;
                        ObjSC[0].tcMainFilename = tOrignalfilename;
                        ObjSC[0].NOMNESYSFILE = Convert.ToInt32(tNOMNESYSFILE);
                        ObjSC[0].tcOriginalPath = file;
                        ObjSC[0].DOPDATE = Convert.ToDateTime(tdTransactiondate);
                    }
                }

                
                // Imports the single file in single-file mode or the last file in directory mode.
                // With an empty directory, it runs with the row left as getSettlement returned it.
                clsZipFile ZipFile = bllobj.ImportExchange(ObjSC, "FTPGATE", ref tcErrormsg);

                if (!string.IsNullOrWhiteSpace(tcErrormsg))
                {
                    return "Error :" + tcErrormsg;
                }
                else
                {
                    return "{}";
                }
            }
            catch (Exception ex)
            {
                return string.Format("Error : {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }










        /// <summary>
        /// Imports POA/beneficiary stock holdings and, optionally, a margin-pledge file. The int
        /// parameters are bound by WCF from the query string, so a non-numeric value is rejected
        /// before this method runs. The string flags tnignoreholidays and tnnsdledpm are converted
        /// here with Convert.ToInt32.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportPOABenStocks(string tFinancialYear, string tFirmNumber, string tcDepository, string tcPoacode,
                                string tnignoreholidays, string tnnsdledpm, string tdTransactiondate, string tcFilename,
                                string tOrignalfilename, int lnPersonalFee, int inintraday, string tcMargPledgeFilename,
                                string tMargPledgeOrignalfilename, int nIgnoreinactive, int inindp37file, int nIgnorenonpoa,
                                int inIncludesaturday, int SpeedECSV, int SHCILNSDLPledge, int incommonfileformat, int tnFastMethod,
                                string tcUnpledgecuspaFileName, string tcInvokCUSPA, int nIncrementalfile, int nBankTieUpFile)
        {
            try
            {
                Model.modUser ObjWebMenu = new modUser();
                ObjWebMenu.UserName = BLL.bllBase.WebConfigVal(null, "SifiDbUserName").ToUpper();
                ObjWebMenu.Password = BLL.bllBase.WebConfigVal(null, "SifiUserName");
                ObjWebMenu.DataString = BLL.bllBase.WebConfigVal(null, "SifiUserPassword");
                ObjWebMenu.FinancialYear = tFinancialYear;
                ObjWebMenu.FirmNumber = tFirmNumber;


                // tcErrormsg is shared by ref across every PoaBenimpo call. tcarcFilename stays
                // empty and is passed as is.
                String tcErrormsg = string.Empty;
                String tcarcFilename = string.Empty;
                // Stays 0 and is passed as the last argument on every call.
                int lnMarginPlegFile = 0;
                Model.clsZipFile tlcZip = null;

                // A non-blank name for either the main file or the margin-pledge file selects
                // single-file mode.
                if (!String.IsNullOrWhiteSpace(tcFilename) || !String.IsNullOrWhiteSpace(tcMargPledgeFilename))
                {

                    // Rejects the request only when neither original path exists. One present file
                    // is enough to continue.
                    if (System.IO.File.Exists(tOrignalfilename) == false && System.IO.File.Exists(tMargPledgeOrignalfilename) == false)
                    {
                        return "File path doesn't exist in server.";
                    }

                    // Each original that exists is copied under its own target name, while a
                    // missing one is skipped silently.
                    if (System.IO.File.Exists(tOrignalfilename) == true)
                        System.IO.File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tcFilename), true);

                    if (System.IO.File.Exists(tMargPledgeOrignalfilename) == true)
                        System.IO.File.Copy(DownloadSource(tMargPledgeOrignalfilename), DownloadFilePath(tcMargPledgeFilename), true);

                    bllPOABeneficiaryStock bllobj = new bllPOABeneficiaryStock(ObjWebMenu);

                    tlcZip = bllobj.PoaBenimpo(Convert.ToDateTime(tdTransactiondate), tcDepository,
                                                    tcFilename, tcPoacode, "POA", tcarcFilename,
                                                    Convert.ToInt32(tnignoreholidays), Convert.ToInt32(tnnsdledpm), tOrignalfilename,
                                                    lnPersonalFee, tcMargPledgeFilename, tMargPledgeOrignalfilename, inintraday,
                                                    nIgnoreinactive, ref tcErrormsg, inindp37file, nIgnorenonpoa,
                                                    inIncludesaturday, SpeedECSV, SHCILNSDLPledge, incommonfileformat,
                                                    tnFastMethod, tcUnpledgecuspaFileName, tcInvokCUSPA, nIncrementalfile, nBankTieUpFile, 0, lnMarginPlegFile);

                }
                else
                {
                    // Directory mode reads only from DownloadSource(tOrignalfilename). The
                    // margin-pledge names are still passed to each call unchanged.
                    string[] files = System.IO.Directory.GetFiles(DownloadSource(tOrignalfilename));

                    foreach (string file in files)
                    {
                        System.IO.File.Copy(file, bllBase.PathCombine(bllBase.getDownloadPath("", false), (new System.IO.FileInfo(file)).Name), true);


                        // A fresh business object is made for each file, so no object state
                        // carries from one file to the next.
                        bllPOABeneficiaryStock bllobj = new bllPOABeneficiaryStock(ObjWebMenu);

                        // Each file is imported in its own call with "POA" as the import type.
                        // tlcZip is replaced every time, so after the loop it holds the last
                        // file's result.
                        tlcZip = bllobj.PoaBenimpo(Convert.ToDateTime(tdTransactiondate), tcDepository,
                                                    new System.IO.FileInfo(file).Name, tcPoacode, "POA", tcarcFilename,
                                                    Convert.ToInt32(tnignoreholidays), Convert.ToInt32(tnnsdledpm), file,
                                                    lnPersonalFee, tcMargPledgeFilename, tMargPledgeOrignalfilename, inintraday,
                                                    nIgnoreinactive, ref tcErrormsg, inindp37file, nIgnorenonpoa,
                                                    inIncludesaturday, SpeedECSV, SHCILNSDLPledge, incommonfileformat,
                                                    tnFastMethod, tcUnpledgecuspaFileName, tcInvokCUSPA, nIncrementalfile, nBankTieUpFile, 0, lnMarginPlegFile);

                    }
                }

                // Checked only once, after all files are processed, so the loop does not stop at a
                // failing file. Whatever error text remains in tcErrormsg at the end decides the
                // response. An empty directory returns "{}".
                if (!string.IsNullOrWhiteSpace(tcErrormsg))
                {
                    return "Error :" + tcErrormsg;
                }
                else
                {
                    return "{}";
                }
            }
            catch (Exception ex)
            {
                return string.Format("Error : {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }





        /// <summary>
        /// Imports VAR margin files through the shared exchange importer in "VARC" mode.
        /// tNVALUFACTR is parsed as a double under the server culture. The four haircut and scrip
        /// flags must be integer text, and any invalid value throws into the catch block.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportVARMargin(string tFinancialYear, string tFirmNumber, string tEXCHCODE, string tOPERATION, string tGROUPNAME,
                                      string tNVALUFACTR, string tNMUTUALFUNDHC, string tNAPPCOLHAIRCUT, string tNEXCHHAIRCUT, string tNT2TSCRIP,
                                      string tNNIFTYSCRIP, string tGROUPCODE, string tdTransactiondate, string tfilename, string tOrignalfilename)
        {
            try
            {
                Model.modUser ObjWebMenu = new modUser();
                ObjWebMenu.UserName = BLL.bllBase.WebConfigVal(null, "SifiDbUserName").ToUpper();
                ObjWebMenu.Password = BLL.bllBase.WebConfigVal(null, "SifiUserName");
                ObjWebMenu.DataString = BLL.bllBase.WebConfigVal(null, "SifiUserPassword");
                ObjWebMenu.FinancialYear = tFinancialYear;
                ObjWebMenu.FirmNumber = tFirmNumber;


                String tcErrormsg = string.Empty;
                List<Model.ExchSpanMarginSC> ObjSC = new List<ExchSpanMarginSC>();

                if (!String.IsNullOrWhiteSpace(tfilename))
                {

                    if (System.IO.File.Exists(tOrignalfilename) == false)
                    {
                        return "File path doesn't exist in server.";
                    }

                    System.IO.File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tfilename), true);
                    // Carries the valuation factor, haircut and scrip settings on the row, which
                    // the STT rows do not have.
                    ObjSC.Add(new Model.ExchSpanMarginSC()
                    {
                        Nselect = true,
                        EXCHCODE = tEXCHCODE,
                        OPERATION = tOPERATION,
                        GROUPNAME = tGROUPNAME,
                        NEWFILENAME = tfilename,
                        DOPDATE = Convert.ToDateTime(tdTransactiondate),
                        NVALUFACTR = Convert.ToDouble(tNVALUFACTR),
                        NMUTUALFUNDHC = Convert.ToInt32(tNMUTUALFUNDHC),
                        NAPPCOLHAIRCUT = Convert.ToInt32(tNAPPCOLHAIRCUT),
                        NEXCHHAIRCUT = Convert.ToInt32(tNEXCHHAIRCUT),
                        NT2TSCRIP = Convert.ToInt32(tNT2TSCRIP),
                        tcOriginalPath = tOrignalfilename,
                        NNIFTYSCRIP = Convert.ToInt32(tNNIFTYSCRIP),
                        GROUPCODE = tGROUPCODE
                    });

                }
                else
                {
                    // Every file in the directory is copied and gets a row with identical
                    // settings, differing only in file name and original path.
                    string[] files = System.IO.Directory.GetFiles(DownloadSource(tOrignalfilename));

                    foreach (string file in files)
                    {
                        System.IO.File.Copy(file, bllBase.PathCombine(bllBase.getDownloadPath("", false), (new System.IO.FileInfo(file)).Name), true);

                        ObjSC.Add(new Model.ExchSpanMarginSC()
                        {
                            Nselect = true,
                            EXCHCODE = tEXCHCODE,
                            OPERATION = tOPERATION,
                            GROUPNAME = tGROUPNAME,
                            NEWFILENAME = new System.IO.FileInfo(file).Name,
                            DOPDATE = Convert.ToDateTime(tdTransactiondate),
                            NVALUFACTR = Convert.ToDouble(tNVALUFACTR),
                            NMUTUALFUNDHC = Convert.ToInt32(tNMUTUALFUNDHC),
                            NAPPCOLHAIRCUT = Convert.ToInt32(tNAPPCOLHAIRCUT),
                            NEXCHHAIRCUT = Convert.ToInt32(tNEXCHHAIRCUT),
                            NT2TSCRIP = Convert.ToInt32(tNT2TSCRIP),
                            tcOriginalPath = file,
                            NNIFTYSCRIP = Convert.ToInt32(tNNIFTYSCRIP),
                            GROUPCODE = tGROUPCODE
                        });

                    }
                }

                bllImportExchange bllobj = new bllImportExchange(ObjWebMenu);
                // All rows go in one "VARC" call. The returned clsZipFile is not read, and only
                // tcErrormsg decides the response.
                clsZipFile ZipFile = bllobj.ImportExchange(ObjSC, "VARC", ref tcErrormsg);

                if (!string.IsNullOrWhiteSpace(tcErrormsg))
                {
                    return "Error :" + tcErrormsg;
                }
                else
                {
                    return "{}";
                }
            }
            catch (Exception ex)
            {
                return string.Format("Error : {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

    }
}
