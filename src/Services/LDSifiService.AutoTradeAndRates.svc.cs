/*
 * Imports exchange files through two service calls, one for settlement trade files and one for M2M
 * market-rate files, and both follow the same path. Each call builds a service user from
 * web-config values plus the caller's financial year and firm number. It asks a business class for
 * a compressed item list, reads that package from the download folder and keeps only items whose
 * IMPORT_FLAG is 1. It then fetches each item's file with TryDownloadSifi, unpacks .zip files with
 * DecompressGzip and copies each file under a book-type prefix. Results come back as plain strings
 * such as "Path:", "No Data Found." or an exception message, never as a thrown error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Data;
using BLL;
using Model;



namespace FenraTo.Web.Services
{    
    public partial class LDSifiService : ILDSifiService
    {        
        /// <summary>
        /// Returns the first file name that downloads and copies successfully, an empty string in
        /// file-down mode for exchange 95 when the download fails, or a status text. Exceptions are
        /// logged under "TorrentSIFI" and only their message is returned.
        /// </summary>
        public string Auto_ImportAutoTrade(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange,bool tcFiledown=false)
        {
            var CompanyCode= tcExchange;
            string smessage = string.Empty;
            try {                 
                 // Credentials and connection data come from web config, so every call runs as the
                 // same service account and only year and firm vary.
                 modUser User = new modUser {
                                        UserName = bllBase.WebConfigVal(null, "UM$P_WEBSERVICE").ToUpper(),                                         
                                        Password = bllBase.WebConfigVal(null, "UM$P_WB_CR"),
                                        DataString = bllBase.WebConfigVal(null, "UM$P_WEBSERVICEEXCHANGE"),
                                        FinancialYear = tFinancialYear,
                                        FirmNumber = tFirmNumber,
                };
                List<ModSettleExchMast> itemCollection = null;
                clsZipFile result = new clsZipFile();
                string filename = string.Empty;
                List<ModSettleExchMast> Confirmpath = new List<ModSettleExchMast>();
                List<SampleFiles> sFiles = new List<SampleFiles>();
                bool IsHeaderPath;
                // Confirmpath, IsHeaderPath and sFiles are out values that this method never reads
                // afterwards; only the returned package name is used.
                result = new bllAutoTransUpload(User)
                                .getSettlementMaster(0,98, CompanyCode, "", 0, Convert.ToDateTime(dTransactionDate), out Confirmpath, out IsHeaderPath, "EXGDATA", out sFiles);

                if (result == null)
                    return "No Data Found.";

                // The package is read from the download folder joined directly with ZipName, so it
                // must already exist there after getSettlementMaster returns.
                itemCollection = Compressor.DecompExecute<List<ModSettleExchMast>>(File.ReadAllBytes(bllBase.getDownloadPath("", false) + result.ZipName));
                itemCollection = (from x in itemCollection where x.IMPORT_FLAG == 1 select x).ToList<ModSettleExchMast>();
                if (itemCollection == null)
                {
                    return "No Data Found.";
                }
                string sCopyTargetPath = string.Empty;
                string sCopyConfirmTargetPath = string.Empty;
                if (itemCollection != null && itemCollection.Count > 0)
                {
                    foreach (var item in itemCollection)
                    {
                        filename = Path.GetFileName(item.CFILENAME);
                        if (!string.IsNullOrWhiteSpace(filename))
                        {
                            // Picks the source tag for the AUTO download: "53" and "303" map to
                            // "EDPMS", "44" to "Unio", and every other code to "SIFM".
                            var CheckExc = CompanyCode.Trim() == "53" ? "EDPMS" : CompanyCode.Trim() == "303" ? "EDPMS" : CompanyCode.Trim()=="44"?"Unio" : "SIFM";
                            // In file-down mode exchange 95 only downloads the first non-blank
                            // item and returns at once, without unpacking or copying it.
                            if (tcFiledown)
                            {
                                if (CompanyCode.Trim() == "95")
                                    return TryDownloadSifi(User, CompanyCode.Trim(), item.CFILENAME, bllBase.PathCombine(bllBase.getDownloadPath("", false), filename), false, null, CheckExc, "TradeAuto", "AUTO") == true ? filename : "";
                            }
                          
                            // For exchange 95 the dated SIFI download runs first, and if it
                            // succeeds the else-if below still runs the AUTO download. Other codes
                            // skip straight to the AUTO download because the && short-circuits.
                            if (CompanyCode.Trim() == "95" && !TryDownloadSifi(User, CompanyCode.Trim(), item.CFILENAME, bllBase.PathCombine(bllBase.getDownloadPath("", false), filename), (CompanyCode.Trim() == "95"), Convert.ToDateTime(dTransactionDate), "SIFM", "TradeAuto", "SIFI"))
                            {
                                // Failures only add text and a log line, so the loop moves on to
                                // the next item.
                                sCopyTargetPath += "Error in Import.";
                                bllBase.WriteLog("TorrentSIFI", item.CFILENAME + " Imported with Failure. please check error:." + sCopyTargetPath, "", true, true);
                            }
                            else if (!TryDownloadSifi(User, CompanyCode.Trim(), item.CFILENAME, bllBase.PathCombine(bllBase.getDownloadPath("", false), filename), false, null, CheckExc, "TradeAuto", "AUTO"))
                            {
                                sCopyTargetPath += "Error in Import.";
                                bllBase.WriteLog("TorrentSIFI", item.CFILENAME + " Imported with Failure. please check error:." + sCopyTargetPath, "", true, true);
                            }
                            else
                            {
                                bllBase.WriteLog("TorrentSIFI", item.CFILENAME + " Imported with Failure. please check error:." + filename, "", true, true);
                                // The extension check uses the name before unpacking, and
                                // DecompressGzip's return value replaces filename for the copy
                                // step.
                                if (Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath("", false), filename)).ToLower() == ".zip")
                                    filename = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath("", false), filename));

                                // Prefixes the bare name with the trimmed book type, e.g.
                                // "trade.csv" with CBOOKTYPECODE " NF " becomes "NF_trade.csv",
                                // keeping any leading directory.
                                sCopyConfirmTargetPath = filename.Replace(Path.GetFileName(filename), item.CBOOKTYPECODE.Trim() + "_" + Path.GetFileName(filename));
                                bllBase.WriteLog("MktRateFile", filename + " File has Copied To " + sCopyConfirmTargetPath, "", true, true);

                                // Both sides are rebuilt from the download folder and the bare
                                // file names, so this works whether filename is a bare name or a
                                // full path, and an existing copy is overwritten.
                                File.Copy((bllBase.getDownloadPath("", false) + Path.GetFileName(filename)), bllBase.getDownloadPath("", false) + Path.GetFileName(sCopyConfirmTargetPath), true);
                                item.Nselect = true;
                                // Returning here means at most one item per call gets past the
                                // download and copy steps.
                                return filename;
                            }
                        }
                    }

                    // Reached only when no item returned above, so the outcome depends on Nselect
                    // values already carried by the items.
                    if (itemCollection.Where(x => x.Nselect == true).Count() > 0)
                    {
                        result = new Model.clsZipFile();
                        bllBase.WriteLog("MktRateFile", filename, "", true, true);
                        return "Path:";
                    }
                    else
                        return "No data found to import.";


                }
                else
                    return "Path:";
            }
            catch (Exception ex)
            {
                bllBase.WriteLog("TorrentSIFI", ex.ToString(), "", true, true);
                return ex.Message;
            }

        }


        /// <summary>
        /// Exposed as an HTTP GET with a JSON response. NAddToHavala and NAddToOblig are integer
        /// switches where only 1 counts as true.
        /// </summary>
        [WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string Auto_ImportMarketRate(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int NAddToHavala, int NAddToOblig, bool tcFiledown = false)
        {
            var CompanyCode = tcExchange;
            string smessage = string.Empty;
            try
            {
                modUser User = new modUser
                {
                    UserName = bllBase.WebConfigVal(null, "UM$P_WEBSERVICE").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "UM$P_WB_CR"),
                    DataString = bllBase.WebConfigVal(null, "UM$P_WEBSERVICEEXCHANGE"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber,
                };
                List<ModClMktBkpTyp> itemCollection = null;
                clsZipFile result = new clsZipFile();
                List<SampleFiles> SampleFile = null;
                string filename = string.Empty;
               
                // Asks for the M2M exchange details. SampleFile is an out value that is not read
                // later.
                result = new bllClMktRateImp(User).GetExchangeDetails("M2M",out  SampleFile);

                if (result == null)
                    return "No Data Found.";

                itemCollection = Compressor.DecompExecute < List < ModClMktBkpTyp>>(File.ReadAllBytes(bllBase.getDownloadPath("", false) + result.ZipName));
                itemCollection = (from x in itemCollection where x.IMPORT_FLAG == 1 select x).ToList<ModClMktBkpTyp>();

                if (itemCollection == null)
                {
                    return "No Data Found.";
                }
                string sCopyTargetPath = string.Empty;
                string sCopyConfirmTargetPath = string.Empty;
                if (itemCollection != null && itemCollection.Count > 0)
                {
                    foreach (var item in itemCollection)
                    {
                        filename = Path.GetFileName(item.CFILENAME);
                        if (!string.IsNullOrWhiteSpace(filename))
                        {
                                // Swaps the transaction date, formatted yyyyMMdd before
                                // "_RateFile_BKP", for a fixed token in the remote name. filename
                                // was taken before this swap, so the local name keeps the real
                                // date.
                                item.CFILENAME = item.CFILENAME.Replace(string.Format("{0}_RateFile_BKP", Convert.ToDateTime(dTransactionDate).ToString("yyyyMMdd")), "tTrUaDateYmd_RateFileBkp_BKP");

                            var CheckExc = CompanyCode.Trim() == "53" ? "EDPMS" : CompanyCode.Trim() == "303" ? "EDPMS" : CompanyCode.Trim() == "44" ? "Unio" : "SIFM";

                            if (tcFiledown)
                            {
                                // Unlike the trade import, file-down mode for exchange 95 here
                                // uses the dated SIFI download with source "SIFM".
                                if (CompanyCode.Trim() == "95")
                                    return TryDownloadSifi(User, CompanyCode.Trim(), item.CFILENAME, bllBase.PathCombine(bllBase.getDownloadPath("", false), filename), (CompanyCode.Trim() == "95"), Convert.ToDateTime(dTransactionDate), "SIFM", "TradeAuto", "SIFI") == true ? filename : "";
                                   
                            }

                            // Same two-stage rule as the trade import: exchange 95 needs both the
                            // SIFI and the AUTO download to succeed, while other codes need only
                            // the AUTO download.
                            if (CompanyCode.Trim() == "95" && !TryDownloadSifi(User, CompanyCode.Trim(), item.CFILENAME, bllBase.PathCombine(bllBase.getDownloadPath("", false), filename), (CompanyCode.Trim() == "95"), Convert.ToDateTime(dTransactionDate), "SIFM", "TradeAuto", "SIFI"))
                            {
                                sCopyTargetPath += "Error in Import.";
                                bllBase.WriteLog("TorrentSIFI", item.CFILENAME + " Imported with Failure. please check error:." + sCopyTargetPath, "", true, true);
                            }
                            else if (!TryDownloadSifi(User, CompanyCode.Trim(), item.CFILENAME, bllBase.PathCombine(bllBase.getDownloadPath("", false), filename), false, null, CheckExc, "TradeAuto", "AUTO"))
                            {
                                sCopyTargetPath += "Error in Import.";
                                bllBase.WriteLog("TorrentSIFI", item.CFILENAME + " Imported with Failure. please check error:." + sCopyTargetPath, "", true, true);
                            }

                            else
                            {
                                bllBase.WriteLog("TorrentSIFI", item.CFILENAME + " Imported with Failure. please check error:." + filename, "", true, true);
                                if (Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath("", false), filename)).ToLower() == ".zip")
                                    filename = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath("", false), filename));

                                sCopyConfirmTargetPath = filename.Replace(Path.GetFileName(filename), item.CBOOKTYPECODE.Trim() + "_" + Path.GetFileName(filename));
                                bllBase.WriteLog("MktRateFile", filename + " File has Copied To " + sCopyConfirmTargetPath, "", true, true);

                                File.Copy((bllBase.getDownloadPath("", false)+ Path.GetFileName(filename)), bllBase.getDownloadPath("", false)+Path.GetFileName(sCopyConfirmTargetPath), true);

                                // In file-down mode the unpacked and copied file is returned
                                // straight away. The item is not marked and no rate import runs.
                                if (tcFiledown)
                                    return filename;

                                // Prepares the item for GetImportMktRate: the bare downloaded
                                // name, the prefixed copy path as the original, the bare prefixed
                                // name as the new name, plus the date and the two flags.
                                item.CFILENAME = Path.GetFileName(filename);
                                item.CORIGINALFileName = sCopyConfirmTargetPath;
                                item.CFILETYPE = item.CFILETYPE.Trim();
                                item.CNEWFILENAME = Path.GetFileName(sCopyConfirmTargetPath);
                                item.NSelect = true;
                                item.DTRANDATE = Convert.ToDateTime(dTransactionDate);
                                item.NAddToHavala = (NAddToHavala == 1 ? true : false);
                                item.NAddToOblig = (NAddToOblig == 1 ? true : false);
                            }
                        }
                    }

                    // Unlike the trade import the loop does not return on success, so every
                    // downloaded item is marked and then sent to the rate import in one batch.
                    if (itemCollection.Where(x => x.NSelect == true).Count() > 0)
                    {
                        result = new Model.clsZipFile();
                        string smsg = string.Empty;
                        bllBase.WriteLog("MktRateFile", filename, "", true, true);
                        // The whole filtered list goes in, including unmarked items. The returned
                        // package and the ref message are discarded, because smsg is cleared on
                        // the next line.
                        result = new bllClMktRateImp(User).GetImportMktRate("", "M2M", itemCollection,ref smsg);
                        smsg = string.Empty;
                        // Builds the reply from each selected item's CRESPONSEMSG. Non-XML
                        // responses are joined with their book type, e.g. "OK" and "NF" give
                        // "OKNF".
                        foreach (var imp in itemCollection.Where(x => x.NSelect == true).ToList())
                        {
                            // Responses containing an XML declaration lose their first three
                            // characters in place and are left out of the reply text.
                            if (!string.IsNullOrWhiteSpace(imp.CRESPONSEMSG) && imp.CRESPONSEMSG.Contains("<?xml"))
                                imp.CRESPONSEMSG = imp.CRESPONSEMSG.Remove(0, 3);
                            else
                                smsg += imp.CRESPONSEMSG + imp.CBOOKTYPECODE;
                        }
                       // Any download failure makes the reply start with the repeated "Error in
                       // Import." text instead of "Path:".
                       if(!string.IsNullOrWhiteSpace(sCopyTargetPath))
                            return sCopyTargetPath + smsg;
                        else
                            return "Path:" + smsg;
                    }
                    else
                    {
                        return "No data found to import.";
                    }
                    
                }
                else
                    return "Path:" + sCopyTargetPath;
            }
            catch (Exception ex)
            {
                // Exceptions are logged under "MktRateFile", unlike the trade import's
                // "TorrentSIFI", and only the message goes back to the caller.
                bllBase.WriteLog("MktRateFile", ex.ToString(), "", true, true);
                return ex.Message;
            }

        }
    }
}
