/*
 * Exposes JSON web-get operations that copy an uploaded exchange file, or every file in a folder,
 * into the download folder and pass it to a business-layer importer; one operation runs a tally
 * check instead. Each operation builds a service login from configuration values named by
 * string-table entries, with the caller's financial year and firm number. A non-blank target name
 * selects single-file mode: the source path must exist, and DownloadFilePath checks the
 * destination before the copy. A blank name lists the files in the folder that DownloadSource
 * returns and copies each one under its own name. Every operation catches its exceptions and
 * returns them as formatted text with the stack trace, so callers always get a string back.
 */
using App.Packaging;
using BLL;
using Model;
using System;
using System.IO;
using System.Linq;
using System.IO.Compression;
using System.ServiceModel.Web;
using System.Web.Configuration;
using System.Collections.Generic;

namespace FenraTo.Web.Services
{
    public partial class LDSifiService : ILDSifiService
    {       
        /// <summary>
        /// Builds the destination for a caller-supplied name and throws ArgumentException if it
        /// resolves outside the download folder. Both paths are made absolute first, so ".."
        /// segments collapse before the prefix test. An empty folder or target resolves against the
        /// current directory. The web methods call this inside their try blocks, so the exception
        /// comes back to the caller as their error text.
        /// </summary>
        private static string DownloadFilePath(string fileName)
        {
            string downloadPath = BLL.bllBase.getDownloadPath("");
            string target = BLL.bllBase.PathCombine(downloadPath, fileName);
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(downloadPath) ? "." : downloadPath);
            string targetFull = Path.GetFullPath(string.IsNullOrEmpty(target) ? "." : target);
            // The trailing separator keeps a sibling folder from passing the prefix test. With
            // base C:\dl, the target C:\dl2\a.txt starts with C:\dl but not with C:\dl\, so it is
            // rejected.
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            // The test ignores letter case, so a target whose path differs from the folder only in
            // case still passes.
            if (!targetFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("File name must stay within the download folder.", "fileName");
            // Returns the combined path, not the normalised one, so the copy uses the name exactly
            // as PathCombine produced it.
            return target;
        }

        /// <summary>
        /// Imports a span-margin file, or a folder of them, for one exchange, group code and
        /// operation on the given transaction date.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportMG17File(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, string tGroupCode, string tVallan, string tNAPPLYREVERSEMARGIN, string tdTransactiondate, string tfilename, string tOrignalfilename)
        {            
            try
            {
                // The login reads configuration values whose keys come from string-table entries
                // 1686, 1703 and 1724, and upper-cases the user name; the financial year and firm
                // number come from the request. The other operations build the same login.
                modUser user = new modUser { UserName = bllBase.WebConfigVal(null, StringTable.ReadString(1686)).ToUpper(), Password = bllBase.WebConfigVal(null, StringTable.ReadString(1703)), DataString = bllBase.WebConfigVal(null, StringTable.ReadString(1724)), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                string ls_Msg = string.Empty;

                List<ExchSpanMarginSC> tcFilenameSC = new List<ExchSpanMarginSC>();
                // Loads the date's span-margin rows for the option held in string-table entry
                // 22113. An unparsable tdTransactiondate throws here and reaches the catch.
                List<ExchSpanMarginSC> TransactiondateDetailsList = new bllExchangeSpanMargin(user).getTransactiondateDetailsList(Convert.ToDateTime(tdTransactiondate), StringTable.ReadString(22113));

                if (TransactiondateDetailsList.Count > 0)
                {
                    // Keeps rows whose exchange, group code and operation equal the arguments
                    // exactly, so case matters. Only the first match is filled in below, but the
                    // whole filtered list goes to the import.
                    tcFilenameSC = TransactiondateDetailsList.Where(o => o.CEXCHANGE == tExchCode && o.CGROUPCODE == tGroupCode && o.COPERATION == tOperation).ToList();
                }
                else
                {
                    // An empty date list and a list with no matching row return the same
                    // entry-21628 text, so the caller cannot tell the two cases apart.
                    return StringTable.ReadString(21628);
                }
                if (tcFilenameSC.Count < 1)
                {
                    return StringTable.ReadString(21628);
                }
               
                // A non-blank tfilename means one file, copied under that name. A blank one means
                // every file in the folder DownloadSource returns is copied under its own name.
                if (!string.IsNullOrWhiteSpace(tfilename))
                {
		            // The existence test checks tOrignalfilename itself, while the copy reads from
		            // the path DownloadSource derives from it.
		            if(!File.Exists(tOrignalfilename))
		            {
		                return StringTable.ReadString(21444);
		            }
		            else
		            {
		            	// Overwrites any file of that name already in the download folder.
		            	// DownloadFilePath throws before the copy if tfilename leads outside that
		            	// folder.
		            	File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tfilename), true);
			       		// Marks the first matching row as selected and records both the stored
			       		// name and the source path for the importer.
			       		tcFilenameSC[0].NEWFILENAME = tfilename;
	                    tcFilenameSC[0].tcMainFilename = tOrignalfilename;
                        tcFilenameSC[0].Nselect=true;
                        tcFilenameSC[0].tcOption = StringTable.ReadString(22113);
                        // Convert.ToInt32 throws on a non-numeric flag, and the catch turns that
                        // into the error text.
                        tcFilenameSC[0].TNAPPLYREVERSEMARGIN = Convert.ToInt32(tNAPPLYREVERSEMARGIN);
                        tcFilenameSC[0].DEXCUTIONDT = Convert.ToDateTime(tdTransactiondate);
                    }
		        }
                else
                {
                     string tzipFile = DownloadSource(tOrignalfilename);
                    
                    // Every pass overwrites the same first row, so after the loop it describes
                    // only the last file listed. An empty folder leaves the row's fields as
                    // loaded.
                    foreach (var item in Directory.GetFiles(tzipFile))
		            {
			            // The copy keeps the file's bare name inside the download folder and
			            // overwrites any existing file of that name.
			            File.Copy(item, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath(""), new System.IO.FileInfo(item).Name), true);
			       
	                    tcFilenameSC[0].NEWFILENAME = new System.IO.FileInfo(item).Name;
	                    tcFilenameSC[0].tcMainFilename = item;
	                    tcFilenameSC[0].Nselect=true;
                        tcFilenameSC[0].tcOption = StringTable.ReadString(22113);
                        tcFilenameSC[0].TNAPPLYREVERSEMARGIN = Convert.ToInt32(tNAPPLYREVERSEMARGIN);
                        tcFilenameSC[0].DEXCUTIONDT = Convert.ToDateTime(tdTransactiondate);
                     }
                }

                // The importer reports problems through ls_Msg, and the returned clsZipFile is not
                // read. Any message is returned after the entry-10369 text; otherwise the reply is
                // entry 2281.
                clsZipFile zFile = new bllExchangeSpanMargin(user).Importspanexchangemargin(tcFilenameSC, Convert.ToDateTime(tdTransactiondate), ref ls_Msg);             
                if (!string.IsNullOrWhiteSpace(ls_Msg))
                    return StringTable.ReadString(10369) + ls_Msg;
                else
                    return StringTable.ReadString(2281);
            }
            catch (Exception e)
            {
                // The error reply is entry 21516 formatted with the message, a newline and the
                // stack trace as arguments 0, 1 and 2.
                return string.Format(StringTable.ReadString(21516), e.Message, Environment.NewLine, e.StackTrace);
            }
        }
        
        /// <summary>
        /// Imports margin-statement files under a fixed option. Unlike the span-margin imports, it
        /// needs no matching row for the date.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportRTGSNEFTCode(string tFinancialYear, string tFirmNumber, string tdTransactiondate, string tcFilename, string tOrignalfilename)
        {
            try
            {
                modUser user = new modUser { UserName = bllBase.WebConfigVal(null, StringTable.ReadString(1686)).ToUpper(), Password = bllBase.WebConfigVal(null, StringTable.ReadString(1703)), DataString = bllBase.WebConfigVal(null, StringTable.ReadString(1724)), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                string ls_Msg = string.Empty;
                string ls_Msg1 = string.Empty;
                List<GetMarRiskMonitor> MarginListSC = new List<GetMarRiskMonitor>();
                if (!string.IsNullOrWhiteSpace(tcFilename))
                {
                    if(!File.Exists(tOrignalfilename))
		            {
		                return StringTable.ReadString(21444);
		            }
		            else
		            {
		            	File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tcFilename), true);
			       
                    	// Imports under the option in entry 22146 and passes both the copied name
                    	// and the original path. MarginListSC starts empty.
                    	ls_Msg1 = new bllImportMarginStatement(user).GetImportMarginStatement(tcFilename, StringTable.ReadString(22146), Convert.ToDateTime(tdTransactiondate), MarginListSC, string.Empty,string.Empty,string.Empty,0, tOrignalfilename);
                    }
                }
                else
                {
                      string tzipFile = DownloadSource(tOrignalfilename);
                      
                      // Each file is imported as soon as it is copied, but ls_Msg1 is reassigned
                      // on every pass, so only the last file's message is checked below.
                      foreach (var item in Directory.GetFiles(tzipFile))
		              {
			            File.Copy(item, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath(""), new System.IO.FileInfo(item).Name), true);
			       
                    	ls_Msg1 = new bllImportMarginStatement(user).GetImportMarginStatement(new System.IO.FileInfo(item).Name, StringTable.ReadString(22146), Convert.ToDateTime(tdTransactiondate), MarginListSC, string.Empty,string.Empty,string.Empty,0, item);
                      }
                }    
                // A message containing the entry-5950 text is dropped and the call reports
                // success. Any other non-blank message is returned as an error. With an empty
                // folder, ls_Msg1 stays empty and success is returned.
                if (!ls_Msg1.Contains(StringTable.ReadString(5950)))
                    ls_Msg = ls_Msg1;

                if (!string.IsNullOrWhiteSpace(ls_Msg))
                    return StringTable.ReadString(10369) + ls_Msg;
                else
                    return StringTable.ReadString(2281);
            }
            catch (Exception e)
            {
                return string.Format(StringTable.ReadString(21516), e.Message, Environment.NewLine, e.StackTrace);
            }
        }


        /// <summary>
        /// Imports fee files as market-rate rows built from the request's exchange, operation, book
        /// type and settlement.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportRMSFee(string tFinancialYear, string tFirmNumber, string tCEXCHANGE, string tCOPERATION, string tCBOOKTYPECODE, string tNSettlement, string tdTransactiondate, string tcFilename, string tOrignalfilename)
        {
            try
            {
                modUser user = new modUser { UserName = bllBase.WebConfigVal(null, StringTable.ReadString(1686)).ToUpper(), Password = bllBase.WebConfigVal(null, StringTable.ReadString(1703)), DataString = bllBase.WebConfigVal(null, StringTable.ReadString(1724)), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                string ls_Msg = string.Empty;
                List<ModClMktBkpTyp> MarketBookTypeCodeList = new List<ModClMktBkpTyp>();
                if (!string.IsNullOrWhiteSpace(tcFilename))
                {
                    if(!File.Exists(tOrignalfilename))
		            {
		                return StringTable.ReadString(21444);
		            }
		            else
		            {
		            	File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tcFilename), true);
			       
                	   // One row describes the copied file. The same transaction date fills both
                	   // DTRANDATE and DENDDATE, and the segment and file type are left blank.
                	   MarketBookTypeCodeList.Add(new ModClMktBkpTyp() { CNEWFILENAME = tcFilename, CEXCHANGE = tCEXCHANGE, COPERATION = tCOPERATION, DTRANDATE = Convert.ToDateTime(tdTransactiondate), CBOOKTYPECODE = tCBOOKTYPECODE, NSettlement = Convert.ToInt32(tNSettlement), CSEGMENTPERMITTED = string.Empty, DENDDATE = Convert.ToDateTime(tdTransactiondate), CFILETYPE = string.Empty, tcMainFilename = tOrignalfilename });
                    }
		        }
		        else
		        {
		            string tzipFile = DownloadSource(tOrignalfilename);
		            
		            // Unlike the span-margin imports, each file here adds its own row, so every
		            // copied file is submitted in a single importer call.
		            foreach (var item in Directory.GetFiles(tzipFile))
		            {
			            File.Copy(item, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath(""), new System.IO.FileInfo(item).Name), true);
			       
                	   MarketBookTypeCodeList.Add(new ModClMktBkpTyp() { CNEWFILENAME = new System.IO.FileInfo(item).Name, CEXCHANGE = tCEXCHANGE, COPERATION = tCOPERATION, DTRANDATE = Convert.ToDateTime(tdTransactiondate), CBOOKTYPECODE = tCBOOKTYPECODE, NSettlement = Convert.ToInt32(tNSettlement), CSEGMENTPERMITTED = string.Empty, DENDDATE = Convert.ToDateTime(tdTransactiondate), CFILETYPE = string.Empty, tcMainFilename = item  });
		            }
                }
                // Submits all rows under the option in entry 22183, and only ls_Msg decides the
                // reply. An empty folder passes an empty list.
                new bllClMktRateImp(user).GetImportMktRate(string.Empty, StringTable.ReadString(22183), MarketBookTypeCodeList, ref ls_Msg);
                
                if (!string.IsNullOrWhiteSpace(ls_Msg))
                    return StringTable.ReadString(10369) + ls_Msg;
                else
                    return StringTable.ReadString(2281);
            }
            catch (Exception e)
            {
                return string.Format(StringTable.ReadString(21516), e.Message, Environment.NewLine, e.StackTrace);
            }
        }


        /// <summary>
        /// Builds its rows the same way as ImportRMSFee; only the import option differs.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
         public string ImportRBIRate(string tFinancialYear, string tFirmNumber, string tCEXCHANGE, string tCOPERATION, string tCBOOKTYPECODE, string tNSettlement, string tdTransactiondate, string tcFilename, string tOrignalfilename)
        {
            try
            {
                modUser user = new modUser { UserName = bllBase.WebConfigVal(null, StringTable.ReadString(1686)).ToUpper(), Password = bllBase.WebConfigVal(null, StringTable.ReadString(1703)), DataString = bllBase.WebConfigVal(null, StringTable.ReadString(1724)), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                string ls_Msg = string.Empty;
                List<ModClMktBkpTyp> MarketBookTypeCodeList = new List<ModClMktBkpTyp>();
                if (!string.IsNullOrWhiteSpace(tcFilename))
                {
                    if(!File.Exists(tOrignalfilename))
		            {
		                return StringTable.ReadString(21444);
		            }
		            else
		            {
		            	File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tcFilename), true);
			       
                    	MarketBookTypeCodeList.Add(new ModClMktBkpTyp() { CNEWFILENAME = tcFilename, CEXCHANGE = tCEXCHANGE, COPERATION = tCOPERATION, DTRANDATE = Convert.ToDateTime(tdTransactiondate), CBOOKTYPECODE = tCBOOKTYPECODE, NSettlement = Convert.ToInt32(tNSettlement), CSEGMENTPERMITTED = string.Empty, DENDDATE = Convert.ToDateTime(tdTransactiondate), CFILETYPE = string.Empty, tcMainFilename = tOrignalfilename  });
                    }
                }
                else
                {
                     string tzipFile = DownloadSource(tOrignalfilename);
                     
                     foreach (var item in Directory.GetFiles(tzipFile))
		             {
			            File.Copy(item, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath(""), new System.IO.FileInfo(item).Name), true);
			       
                    	MarketBookTypeCodeList.Add(new ModClMktBkpTyp() { CNEWFILENAME = new System.IO.FileInfo(item).Name, CEXCHANGE = tCEXCHANGE, COPERATION = tCOPERATION, DTRANDATE = Convert.ToDateTime(tdTransactiondate), CBOOKTYPECODE = tCBOOKTYPECODE, NSettlement = Convert.ToInt32(tNSettlement), CSEGMENTPERMITTED = string.Empty, DENDDATE = Convert.ToDateTime(tdTransactiondate), CFILETYPE = string.Empty, tcMainFilename = item  });
                     }
                }
                // Submits under the option in entry 22212. The returned clsZipFile is not read.
                clsZipFile zFile = new bllClMktRateImp(user).GetImportMktRate(string.Empty, StringTable.ReadString(22212), MarketBookTypeCodeList, ref ls_Msg);
                
                if (!string.IsNullOrWhiteSpace(ls_Msg))
                    return StringTable.ReadString(10369) + ls_Msg;
                else
                    return StringTable.ReadString(2281);
            }
            catch (Exception e)
            {
                return string.Format(StringTable.ReadString(21516), e.Message, Environment.NewLine, e.StackTrace);
            }
        }

        /// <summary>
        /// Runs a tally for one exchange and date with no file handling, and turns the boolean
        /// result into a reply.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string VallanTally(string tFinancialYear, string tFirmNumber, string tCEXCHANGE, string tdTransactiondate, int tnIncludecustodian)
        {
            try
            {
                modUser user = new modUser { UserName = bllBase.WebConfigVal(null, StringTable.ReadString(1686)).ToUpper(), Password = bllBase.WebConfigVal(null, StringTable.ReadString(1703)), DataString = bllBase.WebConfigVal(null, StringTable.ReadString(1724)), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                string ls_Msg = string.Empty;

                // The date is parsed here, so a bad date reaches the catch. tnIncludecustodian is
                // passed through unchanged.
                bool lb_Res = new bllBrokTally(user).VallanTally(Convert.ToDateTime(tdTransactiondate), tCEXCHANGE, tnIncludecustodian);
                if (lb_Res == false)
                {
                    // A false result returns the entry-22241 text with the exchange code appended.
                    return StringTable.ReadString(22241) + tCEXCHANGE;
                }
                else
                {
                    return StringTable.ReadString(2281);
                }
            }
            catch (Exception e)
            {
                return string.Format(StringTable.ReadString(21516), e.Message, Environment.NewLine, e.StackTrace);
            }
        }

        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportTransferNSEbooktype(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, int tnCorporateaction,string OptionName, string tfilename, string tOrignalfilename)
        {
            try
            {
                modUser user = new modUser { UserName = bllBase.WebConfigVal(null, StringTable.ReadString(1686)).ToUpper(), Password = bllBase.WebConfigVal(null, StringTable.ReadString(1703)), DataString = bllBase.WebConfigVal(null, StringTable.ReadString(1724)), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };
                
                string ls_Msg = string.Empty;

                // This import has no folder mode: tfilename is always the copy's name, and the
                // source file must exist.
                if(!File.Exists(tOrignalfilename))
		        {
		            return StringTable.ReadString(21444);
		        }
		        else
		        {
		            File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tfilename), true);
                    // Passes the current server time, not a request date, and an empty string for
                    // the sixth argument.
                    new bllNSEBooktypetransfer(user).TransferNSEbooktype(tfilename, tExchCode, tOperation, tnCorporateaction, OptionName, string.Empty, DateTime.Now, ref ls_Msg);
                }
                // Returns the importer's message unchanged, so an empty string can mean success;
                // no string-table prefix is added.
                return ls_Msg;
            }
            catch (Exception e)
            {
                return string.Format(StringTable.ReadString(21516), e.Message, Environment.NewLine, e.StackTrace);
            }
        }

        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportMG13File(string tFinancialYear, string tFirmNumber, string tExchCode, string tOperation, string tGroupCode, int tnmcxcurpremium, int tnapplyreversemargin, int tnbenmargincredit, int tnscripvarmargin, int tnincludemtmmargin, int tnignoresebimtfstock, string tdTransactiondate, string tfilename, string tOrignalfilename)
        {
            try
            {
                modUser user = new modUser { UserName = bllBase.WebConfigVal(null, StringTable.ReadString(1686)).ToUpper(), Password = bllBase.WebConfigVal(null, StringTable.ReadString(1703)), DataString = bllBase.WebConfigVal(null, StringTable.ReadString(1724)), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                string ls_Msg = string.Empty;

                List<ExchSpanMarginSC> tcFilenameSC = new List<ExchSpanMarginSC>();
                // Uses the option in entry 22389 instead of 22113. The filtering and the not-found
                // replies work as in ImportMG17File.
                List<ExchSpanMarginSC> TransactiondateDetailsList = new bllExchangeSpanMargin(user).getTransactiondateDetailsList(Convert.ToDateTime(tdTransactiondate), StringTable.ReadString(22389));
                
                if (TransactiondateDetailsList.Count > 0)
                {
                    tcFilenameSC = TransactiondateDetailsList.Where(o => o.CEXCHANGE == tExchCode && o.CGROUPCODE == tGroupCode && o.COPERATION == tOperation).ToList();
                }
                else
                {
                    return StringTable.ReadString(21628);
                }
                if (tcFilenameSC.Count < 1)
                {
                    return StringTable.ReadString(21628);
                }     
                if (!string.IsNullOrWhiteSpace(tfilename))
                {
		            if(!File.Exists(tOrignalfilename))
		            {
		                return StringTable.ReadString(21444);
		            }
		            else
		            {
		            	File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tfilename), true);
			       
	                    tcFilenameSC[0].NEWFILENAME = tfilename;
	                    tcFilenameSC[0].tcMainFilename = tOrignalfilename;
                        // Sets tnNewformat to 1 and copies the six numeric flags onto the first
                        // matching row unchanged.
                        tcFilenameSC[0].tnNewformat = 1;
                        tcFilenameSC[0].TNMCXCURPREMIUM = tnmcxcurpremium;
                        tcFilenameSC[0].TNAPPLYREVERSEMARGIN = tnapplyreversemargin;
                        tcFilenameSC[0].TNBENMARGINCREDIT = tnbenmargincredit;
                        tcFilenameSC[0].TNSCRIPVARMARGIN = tnscripvarmargin;
                        tcFilenameSC[0].TNINCLUDEMTMMARGIN = tnincludemtmmargin;
                        tcFilenameSC[0].tnIgnoreSebimtfstock = tnignoresebimtfstock;
                    }
		        }
                else
                {
                     string tzipFile = DownloadSource(tOrignalfilename);
                    
                    // As in ImportMG17File, every pass rewrites the same first row, so only the
                    // last listed file is described when the import runs.
                    foreach (var item in Directory.GetFiles(tzipFile))
		            {
			            File.Copy(item, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath(""), new System.IO.FileInfo(item).Name), true);
			       
	                    tcFilenameSC[0].NEWFILENAME = new System.IO.FileInfo(item).Name;
	                    tcFilenameSC[0].tcMainFilename = item;
                        tcFilenameSC[0].tnNewformat = 1;
                        tcFilenameSC[0].TNMCXCURPREMIUM = tnmcxcurpremium;
                        tcFilenameSC[0].TNAPPLYREVERSEMARGIN = tnapplyreversemargin;
                        tcFilenameSC[0].TNBENMARGINCREDIT = tnbenmargincredit;
                        tcFilenameSC[0].TNSCRIPVARMARGIN = tnscripvarmargin;
                        tcFilenameSC[0].TNINCLUDEMTMMARGIN = tnincludemtmmargin;    
                        tcFilenameSC[0].tnIgnoreSebimtfstock = tnignoresebimtfstock;
                    }
                }

                new bllExchangeSpanMargin(user).Importspanexchangemargin(tcFilenameSC, Convert.ToDateTime(tdTransactiondate), ref ls_Msg);
                
                if (!string.IsNullOrWhiteSpace(ls_Msg))
                   return StringTable.ReadString(10369) + ls_Msg;
                else
                    return StringTable.ReadString(2281);
            }
            catch (Exception e)
            {
                return string.Format(StringTable.ReadString(21516), e.Message, Environment.NewLine, e.StackTrace);
            }
        }

        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string ImportHairCut(string tFinancialYear, string tFirmNumber, string tExchCode, int tnImpTZScrip, string tdTransactiondate, string tfilename, string tOrignalfilename, int tnApprovedScrip, int tnmutualver, int inapplytopledgescrips,int tnISINimport)
        {
            // zFile is filled through the out argument of GetImportHairCut and never read
            // afterwards.
            clsZipFile zFile = new clsZipFile();
            
            try
            {
                modUser user = new modUser { UserName = bllBase.WebConfigVal(null, StringTable.ReadString(1686)).ToUpper(), Password = bllBase.WebConfigVal(null, StringTable.ReadString(1703)), DataString = bllBase.WebConfigVal(null, StringTable.ReadString(1724)), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                string ls_Msg = string.Empty;
                string tcNEWFILENAME = string.Empty;
                string tcMainFilename = string.Empty;

                // Only one pair of names reaches the import: the single named file, or in folder
                // mode the last file the loop copies. An empty folder passes empty names.
                if (!string.IsNullOrWhiteSpace(tfilename))
                {
                    if(!File.Exists(tOrignalfilename))
		            {
		                   return StringTable.ReadString(21444);
		            }
		            else
		            {
		            	File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tfilename), true);
			       
	                    tcMainFilename = tOrignalfilename;
                        tcNEWFILENAME = tfilename;
                    }
		        }
                else
                {
                     string tzipFile = DownloadSource(tOrignalfilename);
                    
                    foreach (var item in Directory.GetFiles(tzipFile))
		            {
			            File.Copy(item, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath(""), new System.IO.FileInfo(item).Name), true);
			       
	                    tcMainFilename = item;
		                tcNEWFILENAME = new System.IO.FileInfo(item).Name;
                    }
                }
                // The importer's outcome is not inspected, so unless it throws, the method returns
                // entry 2281.
                new bllImportHairCut(user).GetImportHairCut(tcNEWFILENAME, tExchCode, Convert.ToDateTime(tdTransactiondate), tnImpTZScrip, tcMainFilename, tnApprovedScrip, tnmutualver, inapplytopledgescrips, out zFile, tnISINimport, string.Empty, 0);
                
                    return StringTable.ReadString(2281);
            }
            catch (Exception e)
            {
                return string.Format(StringTable.ReadString(21516), e.Message, Environment.NewLine, e.StackTrace);
            }
        }
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string F_OContractMultiplier(string tFinancialYear, string tFirmNumber, string tExchCode, string tfilename, string tOrignalfilename)
        {
            try
            {
                modUser user = new modUser { UserName = bllBase.WebConfigVal(null, StringTable.ReadString(1686)).ToUpper(), Password = bllBase.WebConfigVal(null, StringTable.ReadString(1703)), DataString = bllBase.WebConfigVal(null, StringTable.ReadString(1724)), FinancialYear = tFinancialYear, FirmNumber = tFirmNumber };

                string ls_Msg = string.Empty;
                string tcNEWFILENAME = string.Empty;
                string tcMainFilename = string.Empty;
                clsZipFile zFile;

                // As in ImportHairCut, only the last copied file's name reaches the call, and
                // tcMainFilename is recorded but not passed on.
                if (!string.IsNullOrWhiteSpace(tfilename))
                {
                    if(!File.Exists(tOrignalfilename))
		            {
		                return StringTable.ReadString(21444);
		            }
		            else
		            {
		            	File.Copy(DownloadSource(tOrignalfilename), DownloadFilePath(tfilename), true);

                        tcMainFilename = tOrignalfilename;
                        tcNEWFILENAME = tfilename;
                    }
		        }
                else
                {
                     string tzipFile = DownloadSource(tOrignalfilename);
                     
                     foreach (var item in Directory.GetFiles(tzipFile))
		             {
			            File.Copy(item, BLL.bllBase.PathCombine(BLL.bllBase.getDownloadPath(""), new System.IO.FileInfo(item).Name), true);
			       
                        tcMainFilename = item;
                        tcNEWFILENAME = new System.IO.FileInfo(item).Name;
                    }
                }

                zFile = new clsZipFile();
                // Neither ls_Msg1 nor zFile is read, so any run that ends without an exception
                // returns entry 2281.
                string ls_Msg1 = new bllDelSebiPayout(user).GetFOContractMultiplier(tcNEWFILENAME, tExchCode, out zFile);

                    return StringTable.ReadString(2281);
            }
            catch (Exception e)
            {
                return string.Format(StringTable.ReadString(21516), e.Message, Environment.NewLine, e.StackTrace);
            }
        }
        
    }
}
