/*
 * Four JSON GET endpoints of the partial LDSifiService download exchange files and hand them to
 * import routines. Each builds a modUser from the UserId, Password and DataString configuration
 * values plus the caller's financial year and firm, and every business-layer object it creates
 * runs as that user. The stamp and VAR endpoints read a compressed list of ExchSpanMarginSC rows
 * stored for a transaction date. They download each row's file through TryDownloadSifi, unpack
 * .zip files with DecompressGzip, flag the rows and pass the flagged set to
 * bllImportExchange.ImportExchange. The F&O and haircut endpoints instead ask QuerySifiData for
 * one file name, fetch and unpack it the same way, and pass it to their own importer. Results come
 * back as a string: NODATA, text starting with SUCCESS, accumulated failure messages, or an Error:
 * message with stack trace from the catch block.
 */
using App.Packaging;
using DevExpress.XtraReports.UI;
using FenraTo.Web.Reports;
using FenraTo.Web.Services;
using Microsoft.Win32;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Web;

namespace FenraTo.Web.Services
{
    using BLL;
    using Model;

    public partial class LDSifiService : ILDSifiService
    {
        #region Auto Exchange Import

        /// <summary>
        /// Downloads the stamp files listed for the transaction date, copies each under a
        /// group-specific name and imports them as STAMP_IMPORT. A result that starts with SUCCESS
        /// but is longer still carries per-group import failures, so callers must check the whole
        /// string.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string Auto_ImportExchangeStampFile(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange)
        {
            try
            {
                // Credentials come from configuration rather than from the caller; only the
                // financial year and firm vary per request.
                var tempmodUser = new modUser()
                {
                    UserName = bllBase.WebConfigVal(null, "UserId").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "Password"),
                    DataString = bllBase.WebConfigVal(null, "DataString"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber,
                };

                List<ExchSpanMarginSC> lstListContainer = null;

                // Provision flag 0 is passed here, whereas the VAR import forwards its nProv
                // argument; a null result ends the call with NODATA.
                var lstImportExhange = new bllImportExchange(tempmodUser).getImportExchangeTransdate("STAMP_IMPORT", Convert.ToDateTime(dTransactionDate), 0);

                if (lstImportExhange == null)
                    return "NODATA";

                // Only the first record's ListItem is decompressed into the row list. Rows are
                // then kept only when TCCHECKFORCDSLGROUP is "F", so rows with any other value are
                // never downloaded or imported.
                lstListContainer = Compressor.DecompExecute<List<ExchSpanMarginSC>>(lstImportExhange[0].ListItem);
                lstListContainer = lstListContainer.Where(x => (x.TCCHECKFORCDSLGROUP == "F")).ToList();

                // ToList yields a new list, so an empty selection skips the block below and falls
                // through to the plain SUCCESS at the end.
                if (lstListContainer == null)
                    return "NODATA";
                else if (lstListContainer != null && lstListContainer.Count > 0)
                {
                    bllBase.WriteLog("Import Exchange_Count", lstListContainer.Count.ToString());
                    // Receives the same fixed failure message once per file that could not be
                    // downloaded, so three failed rows repeat that text three times.
                    string tcerrorfiles = string.Empty;

                    foreach (var row in lstListContainer)
                    {
                        bllBase.WriteLog("Import Exchange_Count", row.TCEXCHMARGINFILE);
                        // Computed before the blank check; for a blank path the name goes unused
                        // because the row is skipped.
                        string tfilename = Path.GetFileName(row.TCEXCHMARGINFILE);

                        // Rows without a source file stay unselected and therefore never reach the
                        // import.
                        if (!string.IsNullOrWhiteSpace(row.TCEXCHMARGINFILE))
                        {
                            // Picks one of three option strings: the first when the trimmed
                            // exchange matches either of two table entries, the second when it
                            // matches a third entry, otherwise the last. Every endpoint repeats
                            // this choice.
                            string tcExchangeOption = (tcExchange.Trim() == StringTable.ReadString(21776) || tcExchange.Trim() == StringTable.ReadString(21785))
                                                          ? StringTable.ReadString(21813)
                                                          : (tcExchange.Trim() == StringTable.ReadString(21794) ? StringTable.ReadString(21808) : StringTable.ReadString(21803));

                            // A failed download only records a message and the loop continues, so
                            // one bad file does not stop the remaining rows.
                            if (!TryDownloadSifi(tempmodUser, tcExchange.Trim(), row.TCEXCHMARGINFILE, bllBase.PathCombine(bllBase.getDownloadPath("", false), tfilename), false, null,
                                                 tcExchangeOption, StringTable.ReadString(22797), StringTable.ReadString(22812)))
                                tcerrorfiles = tcerrorfiles + StringTable.ReadString(21858);
                            else
                            {
                                //If the downloaded file is compressed, unpack it before import
                                if (System.IO.Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath("", false), tfilename)).ToLower() == ".zip")
                                    tfilename = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath("", false), tfilename));

                                // Builds the name from the download folder, the trimmed group
                                // code, a string-table entry and the file name. Groups G1 and G2
                                // sharing a.csv therefore get two separate copies in the same
                                // folder.
                                string tDestinationPath = bllBase.getDownloadPath("", false) + row.GROUPCODE.Trim() + StringTable.ReadString(1201) + Path.GetFileName(tfilename);
                                bllBase.WriteLog(StringTable.ReadString(23522), tfilename + StringTable.ReadString(23539) + tDestinationPath);
                                // Overwrites any earlier copy at the destination, so re-running
                                // the same date replaces files instead of throwing.
                                System.IO.File.Copy(bllBase.getDownloadPath("", false) + Path.GetFileName(tfilename), tDestinationPath, true);

                                // Marks the row for import and points the importer at the
                                // group-specific copy; NAPPROVEDSCRIPS is set to 1 for every
                                // downloaded stamp row.
                                row.Nselect = true;
                                row.tcOriginalPath = tDestinationPath;
                                row.NEWFILENAME = Path.GetFileName(tDestinationPath);
                                row.NAPPROVEDSCRIPS = 1;
                                bllBase.WriteLog("Import Exchange_Count", "After Assigning tfilename");
                            }
                        }
                    }

                    // With no downloaded row there is nothing to import. The result is SUCCESS if
                    // no download failed, otherwise only the download failure messages.
                    if (lstListContainer.Where(x => x.Nselect == true).Count() <= 0)
                        return string.IsNullOrWhiteSpace(tcerrorfiles) ? "SUCCESS" : tcerrorfiles;

                    var clsZipFile = new clsZipFile();
                    string tcallerrorfiles = string.Empty;
                    // Only the selected rows are passed, under the STAMP_IMPORT mode; the result
                    // below is built from each row's ErrorFlag afterwards.
                    clsZipFile = new bllImportExchange(tempmodUser).ImportExchange(lstListContainer.Where(x => x.Nselect == true).ToList(), "STAMP_IMPORT", ref tcallerrorfiles);

                    // The text returned through the ref argument is cleared here, so reported
                    // import errors come solely from the rows' ErrorFlag values.
                    tcallerrorfiles = string.Empty;
                    // Example: selected rows for groups A and B, where A's flag is SUCCESS and B's
                    // is X, add just "B:X;".
                    foreach (var lRow in lstListContainer.Where(x => x.Nselect == true && x.TCCHECKFORCDSLGROUP == "F"))
                    {
                        if (lRow.ErrorFlag != "SUCCESS")
                            tcallerrorfiles = tcallerrorfiles + lRow.GROUPCODE + ":" + lRow.ErrorFlag + ";";
                    }

                    // Download failures come first, then import failures; without download
                    // failures the import failures follow the word SUCCESS.
                    if (!string.IsNullOrWhiteSpace(tcerrorfiles))
                    {
                        return tcerrorfiles + tcallerrorfiles;
                    }
                    else
                    {
                        return "SUCCESS" + tcallerrorfiles;
                    }
                }


                return "SUCCESS";

            }
            catch (Exception ex)
            {
                // Any exception, such as a malformed date string or a file copy error, is returned
                // as an Error: string with the stack trace rather than raised to the caller.
                return string.Format("Error:{0}{1}StackTrace:{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Looks up today's FandO_IMPORT file through QuerySifiData, downloads and unpacks it, then
        /// passes its bare name to the contract-multiplier importer. When the lookup yields no file
        /// name, nothing is done and SUCCESS is returned.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string Auto_ImportFandOContractMultiplier(string tcExchange, string tFinancialYear, string tFirmNumber)
        {
            try
            {

                var tempmodUser = new modUser()
                {
                    UserName = bllBase.WebConfigVal(null, "UserId").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "Password"),
                    DataString = bllBase.WebConfigVal(null, "DataString"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber,
                };


                string tcFileContents = string.Empty;
                string tCurrFileCode = string.Empty;
                string tFontsValue = string.Empty;
                string tcerrorfiles = string.Empty;
                // Uses today's date rather than a caller-supplied one; tCurrFileCode and
                // tFontsValue arrive only through these ref arguments.
                QuerySifiData("FandO_IMPORT", tFirmNumber, tcExchange, string.Empty, System.DateTime.Today, ref tCurrFileCode, ref tFontsValue);



                if (!string.IsNullOrWhiteSpace(tFontsValue))
                {
                    string tcExchangeOption = (tcExchange.Trim() == StringTable.ReadString(21776) || tcExchange.Trim() == StringTable.ReadString(21785))
                                                  ? StringTable.ReadString(21813)
                                                  : (tcExchange.Trim() == StringTable.ReadString(21794) ? StringTable.ReadString(21808) : StringTable.ReadString(21803));

                    // The source path joins tCurrFileCode with the file name, while the local copy
                    // lands in the download folder under the file name alone.
                    if (!TryDownloadSifi(tempmodUser, tcExchange.Trim(), Path.Combine(tCurrFileCode, tFontsValue), bllBase.PathCombine(bllBase.getDownloadPath("", false), tFontsValue), false, null,
                                         tcExchangeOption, StringTable.ReadString(23590), StringTable.ReadString(21845)))
                        tcerrorfiles = tcerrorfiles + StringTable.ReadString(21858);
                    else
                    {
                        //Code for Textfile from Zip File
                        if (System.IO.Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath("", false), tFontsValue)).ToLower() == ".zip")
                            tFontsValue = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath("", false), tFontsValue));

                        // Unpacking that yields no file name counts as a failure, just like a
                        // failed download.
                        if (string.IsNullOrWhiteSpace(tFontsValue))
                            tcerrorfiles = tcerrorfiles + StringTable.ReadString(21858);
                    }

                    if (string.IsNullOrWhiteSpace(tcerrorfiles))
                    {
                        // Reduced to the final name component before the import, whatever path the
                        // download or unpacking step left in the variable.
                        tFontsValue = Path.GetFileName(tFontsValue);
                        clsZipFile tclszip = new clsZipFile();
                        // Neither the returned contents nor the out zip object are inspected, so
                        // this step only fails the call by throwing.
                        tcFileContents = new bllDelSebiPayout(tempmodUser).GetFOContractMultiplier(tFontsValue, tcExchange, out tclszip);

                    }
                }

                // Errors replace the SUCCESS result entirely instead of being appended to it.
                if (!string.IsNullOrWhiteSpace(tcerrorfiles))
                    return tcerrorfiles;

                return "SUCCESS";

            }
            catch (Exception ex)
            {
                return string.Format("Error:{0}{1}StackTrace:{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Imports the haircut file for the transaction date and exchange, forwarding the caller's
        /// scrip and eligibility flags unchanged to bllImportHairCut. A blank exchange skips all
        /// work and returns SUCCESS.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string Auto_ImportHairCutFile(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int nImportTZscrip, int nApprovedscrip, int nMutualvar, int nApplytopoapledgeeligiblemaster, int tnISINimport)
        {
            string tcresult = string.Empty;
            // Declared outside the try block so it can receive the importer's out value.
            clsZipFile tclsZipFile = new clsZipFile();
            try
            {

                var tempmodUser = new modUser()
                {
                    UserName = bllBase.WebConfigVal(null, "UserId").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "Password"),
                    DataString = bllBase.WebConfigVal(null, "DataString"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber,
                };

                string tcerrorfiles = string.Empty;

                if (string.IsNullOrWhiteSpace(tcExchange) == false)
                {
                    string tCurrFileCode = string.Empty;
                    string tFontsValue1 = string.Empty;
                    // Unlike the F&O import, this lookup uses the caller's transaction date.
                    QuerySifiData("Haircut_IMPORT", tFirmNumber, tcExchange, string.Empty, Convert.ToDateTime(dTransactionDate), ref tCurrFileCode, ref tFontsValue1);

                    if (string.IsNullOrWhiteSpace(tFontsValue1) == false)
                    {
                        string tcExchangeOption = (tcExchange.Trim() == StringTable.ReadString(21776) || tcExchange.Trim() == StringTable.ReadString(21785))
                                                      ? StringTable.ReadString(21813)
                                                      : (tcExchange.Trim() == StringTable.ReadString(21794) ? StringTable.ReadString(21808) : StringTable.ReadString(21803));

                        if (!TryDownloadSifi(tempmodUser, tcExchange.Trim(), Path.Combine(tCurrFileCode, tFontsValue1), bllBase.PathCombine(bllBase.getDownloadPath("", false), tFontsValue1), false, null,
                                             tcExchangeOption, StringTable.ReadString(23590), StringTable.ReadString(21845)))
                            tcerrorfiles = tcerrorfiles + StringTable.ReadString(21858);
                        else
                        {
                            //Code for Textfile from Zip File
                            if (System.IO.Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath("", false), tFontsValue1)).ToLower() == ".zip")
                                tFontsValue1 = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath("", false), tFontsValue1));

                            if (string.IsNullOrWhiteSpace(tFontsValue1))
                                tcerrorfiles = tcerrorfiles + StringTable.ReadString(21858);
                        }

                        if (string.IsNullOrWhiteSpace(tcerrorfiles))
                        {
                            // The file name fills two argument positions and is not reduced to a
                            // bare name here. The exchange code is appended to the importer's
                            // message, so success reads SUCCESS, then that message, then the
                            // exchange.
                            tcresult = new bllImportHairCut(tempmodUser).GetImportHairCut(tFontsValue1, tcExchange, System.Convert.ToDateTime(dTransactionDate),
                                                                                           nImportTZscrip, tFontsValue1, nApprovedscrip, nMutualvar,
                                                                                           nApplytopoapledgeeligiblemaster, out tclsZipFile, tnISINimport, "", 0)
                                                                                                                                                                        + tcExchange;

                        }
                    }
                    else
                        tcresult = StringTable.ReadString(21858);
                }

                // When the lookup finds no file, tcresult holds a failure message while
                // tcerrorfiles stays empty, so the caller gets SUCCESS followed by that message.
                if (!string.IsNullOrWhiteSpace(tcerrorfiles))
                    return tcerrorfiles + tcresult;

                return "SUCCESS" + tcresult;

            }
            catch (Exception ex)
            {
                // Exceptions become an Error: string with the stack trace, as in the other
                // endpoints.
                return string.Format("Error:{0}{1}StackTrace:{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }

        /// <summary>
        /// Same flow as the stamp import but under VAR_IMPORT. The provision flag goes to the
        /// lookup, files keep their downloaded names instead of per-group copies, and the caller's
        /// valuation and haircut settings are written onto every downloaded row.
        /// </summary>
        [System.ServiceModel.Web.WebGet(ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        public string Auto_ImportVarMarginDetails(string tFinancialYear, string tFirmNumber, string dTransactionDate, string tcExchange, int nProv, double tNVALUFACTR, int tNMUTUALFUNDHC,
                                                 int tNAPPCOLHAIRCUT, int tNEXCHHAIRCUT, int tNT2TSCRIP)
        {
            try
            {

                var tempmodUser = new modUser()
                {
                    UserName = bllBase.WebConfigVal(null, "UserId").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "Password"),
                    DataString = bllBase.WebConfigVal(null, "DataString"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber,
                };

                List<ExchSpanMarginSC> lstListContainer = null;

                var lstImportExhange = new bllImportExchange(tempmodUser).getImportExchangeTransdate("VAR_IMPORT", Convert.ToDateTime(dTransactionDate), nProv);

                if (lstImportExhange == null)
                    return "NODATA";

                // As in the stamp import, only the first record is decompressed and only rows
                // flagged "F" are kept.
                lstListContainer = Compressor.DecompExecute<List<ExchSpanMarginSC>>(lstImportExhange[0].ListItem);
                lstListContainer = lstListContainer.Where(x => (x.TCCHECKFORCDSLGROUP == "F")).ToList();


                if (lstListContainer == null)
                    return "NODATA";

                string tcerrorfiles = string.Empty;

                if (lstListContainer != null && lstListContainer.Count > 0)
                {
                    //Copy and upload File
                    foreach (var row in lstListContainer)
                    {
                        string tfilename = Path.GetFileName(row.TCEXCHMARGINFILE);

                        if (!string.IsNullOrWhiteSpace(row.TCEXCHMARGINFILE))
                        {
                            string tcExchangeOption = (tcExchange.Trim() == StringTable.ReadString(21776) || tcExchange.Trim() == StringTable.ReadString(21785))
                                                          ? StringTable.ReadString(21813)
                                                          : (tcExchange.Trim() == StringTable.ReadString(21794) ? StringTable.ReadString(21808) : StringTable.ReadString(21803));

                            if (!TryDownloadSifi(tempmodUser, tcExchange.Trim(), row.TCEXCHMARGINFILE, bllBase.PathCombine(bllBase.getDownloadPath("", false), tfilename), false, null,
                                                 tcExchangeOption, StringTable.ReadString(23622), StringTable.ReadString(21845)))
                                tcerrorfiles = tcerrorfiles + StringTable.ReadString(21858);
                            else
                            {
                                //If the downloaded file is compressed, unpack it before import
                                if (System.IO.Path.GetExtension(bllBase.PathCombine(bllBase.getDownloadPath("", false), tfilename)).ToLower() == ".zip")
                                    tfilename = DecompressGzip(bllBase.PathCombine(bllBase.getDownloadPath("", false), tfilename));

                                row.Nselect = true;
                                // The row points at the downloaded or unpacked name itself, not at
                                // a group-specific copy as in the stamp import.
                                row.tcOriginalPath = tfilename;
                                row.NEWFILENAME = Path.GetFileName(tfilename);
                                // Every selected row gets the same caller-supplied settings, so
                                // all files in one call are imported with identical factors.
                                row.NVALUFACTR = tNVALUFACTR;
                                row.NMUTUALFUNDHC = tNMUTUALFUNDHC;
                                row.NAPPCOLHAIRCUT = tNAPPCOLHAIRCUT;
                                row.NEXCHHAIRCUT = tNEXCHHAIRCUT;
                                row.NT2TSCRIP = tNT2TSCRIP;
                            }
                        }
                    }

                    // No downloaded row means no import call; the result is SUCCESS or only the
                    // download failures.
                    if (lstListContainer.Where(x => x.Nselect == true).Count() <= 0)
                        return string.IsNullOrWhiteSpace(tcerrorfiles) ? "SUCCESS" : tcerrorfiles;

                    var clsZipFile = new clsZipFile();
                    string tcallerrorfiles = string.Empty;
                    clsZipFile = new bllImportExchange(tempmodUser).ImportExchange(lstListContainer.Where(x => x.Nselect == true).ToList(), "VAR_IMPORT", ref tcallerrorfiles);

                    // The ref text is cleared and errors are rebuilt from each row's ErrorFlag as
                    // GROUPCODE:ErrorFlag;.
                    tcallerrorfiles = string.Empty;
                    // The "F" test repeats the earlier filter, so this list holds exactly the
                    // selected rows.
                    var Cdsllist = lstListContainer.Where(x => x.Nselect == true && x.TCCHECKFORCDSLGROUP == "F").ToList();

                    foreach (var lRow in Cdsllist)
                    {
                        if (lRow.ErrorFlag != "SUCCESS")
                            tcallerrorfiles = tcallerrorfiles + lRow.GROUPCODE + ":" + lRow.ErrorFlag + ";";
                    }

                    // Download failures lead, followed by the per-group import failures.
                    if (!string.IsNullOrWhiteSpace(tcerrorfiles))
                    {
                        return tcerrorfiles + tcallerrorfiles;
                    }
                    else
                    {
                        return "SUCCESS" + tcallerrorfiles;
                    }
                }

                // Reached only when the filtered list is empty.
                return "SUCCESS";

            }
            catch (Exception ex)
            {
                // Exceptions become an Error: string with the stack trace instead of a fault.
                return string.Format("Error:{0}{1}StackTrace:{2}", ex.Message, Environment.NewLine, ex.StackTrace);
            }
        }
        #endregion


    }
}
