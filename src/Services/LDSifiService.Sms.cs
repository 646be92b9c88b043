/*
 * Exposes five JSON GET operations on LDSifiService. Each one builds a modUser from configuration
 * keys plus the caller's financial year and firm number, runs one business-layer report and
 * returns a single string. The shortage-delivery, bill-summary and net-position methods first call
 * getSettlementDetails, read the compressed file named by its ZipName from the download path and
 * decompress it into getSettlementMaster rows. They then turn those rows into filter text for the
 * report call. Every method returns either the report's ZipName when it starts with "NDT", or a
 * message prefixed "Alert!" or "Error!"; exceptions are caught and returned as such messages, so
 * callers must test the prefix.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Collections.Generic;
using Model;
using BLL;
using System.ServiceModel.Web;
using System.ServiceModel.Channels;
using System.ServiceModel.Activation;
using System.Linq;

namespace FenraTo.Web.Services
{
    public partial class LDSifiService : ILDSifiService
    {

        /// <summary>
        /// Builds the outward shortage-delivery report for tdMarketdate. tnAngleselection is parsed
        /// with Convert.ToInt32 for the report call but also compared as text "1" or "5" when
        /// building the inter-segment string. Both date strings must parse with Convert.ToDateTime,
        /// otherwise the catch returns an "Error!" message.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string 	SMS_ShortageDeliveryOutward_Final(string tFinancialYear,string tFirmNumber,string tnAngleselection,string tcShortagecriteria,string tdTransactiondate,string tdMarketdate)
        {
            try
            {
                // The same modUser pattern repeats in every method here: the config values under
                // "uid" (upper-cased), "pd" and "ds" plus the caller's year and firm.
                modUser mod = new modUser
                {
                    UserName = bllBase.WebConfigVal(null, "uid").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "pd"),
                    DataString = bllBase.WebConfigVal(null, "ds"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };

                // These accumulate selection fragments from matching settlement rows; they stay
                // empty when no row matches the group list in the loop below, and empty strings
                // are passed to the report unchanged.
                string tcAllexchcode = string.Empty;
                string tcAllgroupcode = string.Empty;
                int tnCtyPayinvalue = 0;
                string tcSel = string.Empty;
                string tcClientcodesel_CalendarSpread = string.Empty;
                string tcClientcodesel_InterGroup = string.Empty;
                string tcClientcodesel_InterSegment = string.Empty;

                // The fixed arguments 0 and 9 and the transaction date select the settlement list.
                // If the result is null, reading ZipName throws and the catch reports it.
                clsZipFile zpf = new bllShortageDelivery(mod).getSettlementDetails(0, 9, string.Empty, string.Empty, 0, Convert.ToDateTime(tdTransactiondate), string.Empty);

                // The bytes read from the download path joined with ZipName are decompressed
                // straight into a list of getSettlementMaster rows.
                List<getSettlementMaster> lcSetMastList = Compressor.DecompExecute<List<getSettlementMaster>>(File.ReadAllBytes(bllBase.getDownloadPath(string.Empty, false) +
                                                                                                                               zpf.ZipName));

                // Keeps six group codes only. NSECM survives this filter but is not in the loop's
                // list, so it can supply the first-row values below without entering any selection
                // string.
                lcSetMastList = lcSetMastList.Where(a => a.GROUPCODE.Equals("NSECM") || a.GROUPCODE.Equals("NSEBONDCM") || a.GROUPCODE.Equals("NSEBONDD") ||
                                                         a.GROUPCODE.Equals("NSECD") || a.GROUPCODE.Equals("BSEBONDFF") || a.GROUPCODE.Equals("BSECURR")
                                                         )
                                                         .ToList();

                // The first surviving row's exchange code, group code and Convert.ToInt32 of its
                // VALLAN become the "all" values, so which row that is depends on the order of the
                // decompressed list.
                if (lcSetMastList.Count > 0)
                {
                    tcAllexchcode = lcSetMastList[0].EXCHCODE;
                    tcAllgroupcode = lcSetMastList[0].GROUPCODE;
                    tnCtyPayinvalue = Convert.ToInt32(lcSetMastList[0].VALLAN);
                }
                else
                    return ("Alert! No Primary Securities Margin data in the system for selected date.");

                // Each row whose group also appears in this second list is marked NSelect and
                // appended to all four selection strings, each entry ending in a comma that is
                // trimmed after the loop.
                foreach (getSettlementMaster lc in lcSetMastList)
                {
                    if (lc.GROUPCODE.Equals("BSECOM") || lc.GROUPCODE.Equals("NSEBONDCM") || lc.GROUPCODE.Equals("NSECD") ||
                        lc.GROUPCODE.Equals("NSEBONDD") || lc.GROUPCODE.Equals("BSEBONDFF") || lc.GROUPCODE.Equals("BSECURR") ||
                        lc.GROUPCODE.Equals("NCDEX") || lc.GROUPCODE.Equals("MCX") || lc.GROUPCODE.Equals("MCX_SX") ||
                        lc.GROUPCODE.Equals("NMCE") || lc.GROUPCODE.Equals("BSEOLD") || lc.GROUPCODE.Equals("NSECMOLD") ||
                        lc.GROUPCODE.Equals("NSEBONDCMOLD") || lc.GROUPCODE.Equals("BSECOMOLD"))
                    {
                        lc.NSelect = true;
                        // Example: rows (E1, NSECD, 5) and (E2, BSECURR, 3) give tcSel
                        // "'E1','E2'," and a calendar-spread string
                        // "('E1','NSECD',5),('E2','BSECURR',3),"; the inter-group string is built
                        // identically.
                        tcSel += string.Format("'{0}',", lc.EXCHCODE.Trim());
                        tcClientcodesel_CalendarSpread += string.Format("('{0}','{1}',{2}),", lc.EXCHCODE.Trim(), lc.GROUPCODE.Trim(), lc.VALLAN);
                        tcClientcodesel_InterGroup += string.Format("('{0}','{1}',{2}),", lc.EXCHCODE.Trim(), lc.GROUPCODE.Trim(), lc.VALLAN);
                        // For angle selection "1" or "5" every entry, the first included, gets a
                        // "Union All " prefix, so the list begins with that keyword; for other
                        // values the entries are plain tuples.
                        tcClientcodesel_InterSegment += string.Format("{0}('{1}','{2}',{3}),", (tnAngleselection == "1" || tnAngleselection == "5") ? "Union All " : "", lc.EXCHCODE.Trim(), lc.GROUPCODE.Trim(), lc.VALLAN);

                    }
                }

                // Each non-empty string loses its last character, the trailing comma, and is
                // wrapped in parentheses, e.g. "'E1','E2'," becomes "('E1','E2')".
                if (!string.IsNullOrWhiteSpace(tcSel))
                    tcSel = string.Format("({0})", tcSel.Substring(0, tcSel.Length - 1));
                if (!string.IsNullOrWhiteSpace(tcClientcodesel_CalendarSpread))
                    tcClientcodesel_CalendarSpread = string.Format("({0})", tcClientcodesel_CalendarSpread.Substring(0, tcClientcodesel_CalendarSpread.Length - 1));
                if (!string.IsNullOrWhiteSpace(tcClientcodesel_InterGroup))
                    tcClientcodesel_InterGroup = string.Format("({0})", tcClientcodesel_InterGroup.Substring(0, tcClientcodesel_InterGroup.Length - 1));
                if (!string.IsNullOrWhiteSpace(tcClientcodesel_InterSegment))
                    tcClientcodesel_InterSegment = string.Format("({0})", tcClientcodesel_InterSegment.Substring(0, tcClientcodesel_InterSegment.Length - 1));


                // The constants 1, "Outward", 1 and "FCL" fix the outward variant of
                // getShortageDelivery; tdMarketdate is parsed here and the criteria string is
                // passed as received.
                clsZipFile ocls = new bllShortageDelivery(mod).getShortageDelivery(Convert.ToInt32(tnAngleselection), 1, "Outward", string.Empty, string.Empty, 1, tcShortagecriteria,
                                                                                   tcAllexchcode, tcAllgroupcode, tnCtyPayinvalue, tcSel, tcClientcodesel_CalendarSpread, tcClientcodesel_InterGroup,
                                                                                   tcClientcodesel_InterSegment, "FCL", tFirmNumber, string.Empty, Convert.ToDateTime(tdMarketdate), true);

                // A null result means the report found nothing for the chosen dates.
                if (ocls == null)
                    return("Error! There is no data to display, for the selected date range.");

                string tcfilename = ocls.ZipName;
                // A ZipName not starting with "NDT" is returned as an "Error! " message carrying
                // that text. A name shorter than three characters makes Substring throw, which the
                // catch turns into an error string.
                return tcfilename.Substring(0, 3) != "NDT" ? "Error! " + tcfilename : tcfilename;

            }
            catch (System.Exception ex)
            {
                // An exception whose message contains "Invalid username/ password" maps to a fixed
                // setup alert; any other returns its message and stack trace separated by a
                // newline.
                if (ex.Message.Contains("Invalid username/ password"))
                    return ("Alert! Invalid username/ password.Please create new Web Services user under Admin-> Control Panel-> Username/ password and rerun the process.");
                else
                    return (string.Format("Error! {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace));
            }
        }

        /// <summary>
        /// Builds the bill summary. tnIncludejv and tnClearbalance arrive as text and go through
        /// Convert.ToInt32. tnIncludejv "1" also fills the swap-transfer filter and passes mode 3
        /// instead of 1.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string SMS_BillSummary(string tFinancialYear, string tFirmNumber, string tnIncludejv, string tnClearbalance, string tdTransactiondate, int tnIncludefinancialbalance, int tnIncludeMargin, int tnIncludefomarginaccount)
        {
            try
            {
                modUser mod = new modUser
                {
                    UserName = bllBase.WebConfigVal(null, "uid").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "pd"),
                    DataString = bllBase.WebConfigVal(null, "ds"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };

                string tcResSelClientcode = string.Empty;
                string tcSel = string.Empty;

                // Same settlement fetch as the shortage report, but no group filter is applied, so
                // every row contributes a clause.
                clsZipFile zpf = new bllShortageDelivery(mod).getSettlementDetails(0, 9, string.Empty, string.Empty, 0, Convert.ToDateTime(tdTransactiondate), string.Empty);
                List<getSettlementMaster> lcSetMastList = Compressor.DecompExecute<List<getSettlementMaster>>(File.ReadAllBytes(bllBase.getDownloadPath(string.Empty, false) +
                                                                                                                               zpf.ZipName));
                // An empty settlement list stops the report with an alert rather than calling
                // Billsummary with an empty filter.
                if (lcSetMastList.Count == 0)
                    return ("Alert! No Primary Securities Margin data in the system for selected date.");

                string tcswaptrnf = string.Empty;
                string tcFuture = string.Empty;
                string tcdate = string.Empty;

                // Each row becomes "(Exchcode ='E' And Groupcode ='G' And wsmargin = V) Or ".
                // NSECM and NSEBONDCM are first written as BSECM, and NSECD and NSEBONDD as
                // BSECURR.
                foreach (getSettlementMaster lc in lcSetMastList)
                {
                    if (lc.GROUPCODE == "NSECM" || lc.GROUPCODE == "NSEBONDCM")
                        tcFuture = "BSECM";
                    else if (lc.GROUPCODE == "NSECD" || lc.GROUPCODE == "NSEBONDD")
                        tcFuture = "BSECURR";
                    else
                        tcFuture = lc.GROUPCODE;

                    tcResSelClientcode += string.Format("(Exchcode ='{0}' And Groupcode ='{1}' And wsmargin = {2}) Or ", lc.EXCHCODE, tcFuture, lc.VALLAN);
                }


                // Uses the latest TRAN_DATE among the rows, formatted dd-MMM-yyyy and parsed back
                // later as the bill date; the list is known non-empty here, so Max does not throw.
                DateTime ldat = lcSetMastList.Max(x => x.TRAN_DATE);
                tcdate = ldat.ToString("dd-MMM-yyyy");

                if (string.IsNullOrWhiteSpace(tcdate))
                    tcdate = tdTransactiondate;

                // Cuts the last three characters "Or ", which leaves a space after the final
                // clause, then wraps the whole chain in parentheses.
                if (tcResSelClientcode.Length > 3)
                    tcResSelClientcode = tcResSelClientcode.Substring(0, tcResSelClientcode.Length - 3);

                tcResSelClientcode = string.Format("({0})", tcResSelClientcode);
                // BSECM and BSECURR are then rewritten to NSECM and NSECD, so a row (E1,
                // NSEBONDCM, 2) ends as "Groupcode ='NSECM' And wsmargin = 2".
                tcResSelClientcode = tcResSelClientcode.Replace("BSECM", "NSECM").Replace("BSECURR", "NSECD");

                // Passed as an out argument, so Billsummary assigns it and the initial 1 does not
                // reach that call.
                int tnIncludewsmargintrans = 1;
                // With tnIncludejv "1" the swap-transfer filter is the same filter mapped back:
                // NSECM to BSECM, NSECD to BSECURR, NSEFO to BSEFO. Otherwise it stays empty.
                if(tnIncludejv == "1")
                    tcswaptrnf = tcResSelClientcode.Replace("NSECM", "BSECM").Replace("NSECD", "BSECURR").Replace("NSEFO", "BSEFO");

                // "ALL" selectors, mode 3 or 1, the derived bill date and the caller's transaction
                // date are passed together with the three integer include flags.
                clsZipFile ocls = new bllBillSummary(mod).Billsummary("ALL", 0, "ALL", Convert.ToInt32(tnIncludejv),
                                                                      tnIncludejv == "1" ? 3 : 1, tcResSelClientcode, tcswaptrnf, Convert.ToDateTime(tcdate),
                                                                      Convert.ToInt32(tnClearbalance), Convert.ToDateTime(tdTransactiondate),
                                                                      tnIncludefinancialbalance, tnIncludeMargin, out tnIncludewsmargintrans,
                                                                      tnIncludefomarginaccount, true);


                if (ocls == null)
                    return( "Error! There is no data to display, for the selected date range.");

                string tcfilename = ocls.ZipName;
                // Same NDT prefix rule as the other methods; this error text ends with a space.
                return tcfilename.Substring(0, 3) != "NDT" ? string.Format("Error! {0} ", tcfilename) : tcfilename;
            }
            catch (System.Exception ex)
            {
                if (ex.Message.Contains("Invalid username/ password"))
                    return ("Alert! Invalid username/ password.Please create new Web Services user under Admin-> Control Panel-> Username/ password and rerun the process.");
                else
                    return (string.Format("Error! {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace));
            }
        }

        /// <summary>
        /// Builds the notional net-position report by splitting settlement rows into two tuple
        /// lists by group. tlIncludebf is parsed as an integer and then to bool.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string SMS_TradesNetPosition(string tFinancialYear, string tFirmNumber, string tnAngleselection, string tlIncludebf, string tdTransactiondate, int tnOptionsatprevclose)
        {
            try
            {
                modUser mod = new modUser
                {
                    UserName = bllBase.WebConfigVal(null, "uid").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "pd"),
                    DataString = bllBase.WebConfigVal(null, "ds"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };

                string tcsel = string.Empty;
                string tcClientcodesel = string.Empty;
                // Only the value 1 turns the previous-close option on; any other integer gives
                // false.
                bool tnoptionsatPrevClose = tnOptionsatprevclose == 1 ? true : false;

                clsZipFile zpf = new bllShortageDelivery(mod).getSettlementDetails(0, 9, string.Empty, string.Empty, 0, Convert.ToDateTime(tdTransactiondate), string.Empty);
                List<getSettlementMaster> lcSetMastList = Compressor.DecompExecute<List<getSettlementMaster>>(File.ReadAllBytes(bllBase.getDownloadPath(string.Empty,false) +
                                                                                                                               zpf.ZipName));

                if (lcSetMastList.Count == 0)
                    return ("Alert! No Primary Securities Margin data in the system for selected date.");

                string tcSegmentCond = string.Empty;

                // Group codes are compared after Trim and ToUpperInvariant, so padding and case do
                // not matter. Rows in the four NSE groups go to tcClientcodesel and every other
                // row to tcsel, so each row lands in exactly one list.
                foreach (getSettlementMaster lc in lcSetMastList)
                {
                    if (!lc.GROUPCODE.Trim().ToUpperInvariant().Equals("NSECM") &&
                        !lc.GROUPCODE.Trim().ToUpperInvariant().Equals("NSEBONDCM") &&
                        !lc.GROUPCODE.Trim().ToUpperInvariant().Equals("NSECD") &&
                        !lc.GROUPCODE.Trim().ToUpperInvariant().Equals("NSEBONDD"))
                        tcsel += string.Format("{0}('{1}','{2}',{3})", tcsel == string.Empty ? "" : ", ", lc.EXCHCODE.Trim().ToUpperInvariant(),
                                              lc.GROUPCODE.Trim().ToUpperInvariant(), lc.VALLAN);

                    if (lc.GROUPCODE.Trim().ToUpperInvariant().Equals("NSECM") ||
                        lc.GROUPCODE.Trim().ToUpperInvariant().Equals("NSEBONDCM") ||
                        lc.GROUPCODE.Trim().ToUpperInvariant().Equals("NSECD") ||
                        lc.GROUPCODE.Trim().ToUpperInvariant().Equals("NSEBONDD"))
                        tcClientcodesel += string.Format("{0}('{1}','{2}',{3})", tcClientcodesel == string.Empty ? "" : ", ", lc.EXCHCODE.Trim().ToUpperInvariant(),
                                                        lc.GROUPCODE.Trim().ToUpperInvariant(), lc.VALLAN);

                }

                // An empty list stays an empty string instead of becoming "()".
                if (tcsel.Length > 0)
                    tcsel = string.Format("({0})", tcsel);

                if (tcClientcodesel.Length > 0)
                    tcClientcodesel = string.Format("({0})", tcClientcodesel);

                // tlIncludebf "0" gives false, any other integer gives true, and non-numeric text
                // throws into the catch.
                clsZipFile ocls = new bllNotionalProfitLossDer(mod).getNotionalProfitLoss(Convert.ToInt32(tnAngleselection), string.Empty, string.Empty,
                                                                                          string.Empty, string.Empty, string.Empty, string.Empty, tcsel, tcClientcodesel,
                                                                                          Convert.ToBoolean(Convert.ToInt32(tlIncludebf)), tnoptionsatPrevClose,true);


                // Null again means no data for the chosen dates.
                if (ocls == null)
                    return ("Error! There is no data to display, for the selected date range.");

                string tcfilename = ocls.ZipName;
                return tcfilename.Substring(0, 3) != "NDT" ? "Error! " + tcfilename : tcfilename;
            }
            catch (System.Exception ex)
            {
                if (ex.Message.Contains("Invalid username/ password"))
                    return ("Alert! Invalid username/ password.Please create new Web Services user under Admin-> Control Panel-> Username/ password and rerun the process.");
                else
                    return (string.Format("Error! {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace));
            }
        }

        /// <summary>
        /// Runs bllForm10DBVerification.VerifyDetails for a single day, using tdTransactiondate as
        /// both start and end date.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string SMS_BirthDate(string tFinancialYear, string tFirmNumber, string tdTransactiondate)
        {

            try
            {

                modUser mod = new modUser
                {
                    UserName = bllBase.WebConfigVal(null, "uid").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "pd"),
                    DataString = bllBase.WebConfigVal(null, "ds"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };

                clsZipFile zpf = new clsZipFile();

                // strOptionName is "NONE" and intIgnoreFirmNumber is 1, while strFirmNumber still
                // carries the caller's firm.
                Form10DBVerificationRequestSC sq = new Form10DBVerificationRequestSC
                {
                    dtStartDate = Convert.ToDateTime(tdTransactiondate),
                    dtEndDate = Convert.ToDateTime(tdTransactiondate),
                    strOptionName = "NONE",
                    strFirmNumber = tFirmNumber,
                    intIgnoreFirmNumber = 1
                };

                zpf = new bllForm10DBVerification(mod).VerifyDetails(sq, true);
                // A null result from VerifyDetails is reported as no data before ZipName is read.
                if (zpf == null)
                    return ("Error! There is no data to display, for the selected date range.");

                string tcfilename = zpf.ZipName;
                return tcfilename.Substring(0, 3) != "NDT" ? "Error! " + tcfilename : tcfilename;

            }
            catch (System.Exception ex)
            {
                if (ex.Message.Contains("Invalid username/ password"))
                    return ("Alert! Invalid username/ password.Please create new Web Services user under Admin-> Control Panel-> Username/ password and rerun the process.");
                else
                    return (string.Format("Error! {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace));
            }

        }

        /// <summary>
        /// Builds the client control statement. The five date strings are parsed with
        /// Convert.ToDateTime, and any that fails throws into the catch. The integer flags are
        /// already int, so Convert.ToInt32 returns them unchanged.
        /// </summary>
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        public string SMS_ClientControlStatement(string tFinancialYear, string tFirmNumber,
                                                 string tdStartdate, string tdEnddate, string tdSpandate,
                                                 string tdPoadate, string tdMarketdate, int tnUptodate,int tnApplycredit,
                                                 int tnIncludebenbalance,int tnIgnoresubbroker,int tnAngleselection,
                                                 int tnApprovedscrips,int tnIncludecashmargin)
        {
            try
            {
                modUser mod = new modUser
                {
                    UserName = bllBase.WebConfigVal(null, "uid").ToUpper(),
                    Password = bllBase.WebConfigVal(null, "pd"),
                    DataString = bllBase.WebConfigVal(null, "ds"),
                    FinancialYear = tFinancialYear,
                    FirmNumber = tFirmNumber
                };

                clsZipFile zpf = new clsZipFile();
                // tckliability receives an out value from ClientControl; tnliability and
                // tninccurlimitpendamt are passed as 0.
                string tckliability = string.Empty;
                int tnliability = 0;

                int tninccurlimitpendamt = 0;

                // Fixed arguments "ALL" and "BALANCES", with several 1 flags and empty strings,
                // fix the report variant; the caller's firm number is passed among them.
                zpf = new bllClientControl(mod).ClientControl(Convert.ToDateTime(tdStartdate), Convert.ToDateTime(tdEnddate), Convert.ToInt32(tnAngleselection), 0,
                    "ALL", "BALANCES", string.Empty, string.Empty, 0, Convert.ToInt32(tnIgnoresubbroker), Convert.ToDateTime(tdSpandate), Convert.ToInt32(tnApplycredit), Convert.ToInt32(tnIncludebenbalance),
                    Convert.ToDateTime(tdPoadate),tFirmNumber,1,string.Empty,1, String.Empty,1,String.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
                     Convert.ToDateTime(tdMarketdate), Convert.ToInt32(tnUptodate), "", out tckliability, Convert.ToInt32(tnApprovedscrips),true,tnliability, Convert.ToInt32(tnIncludecashmargin),
                    tninccurlimitpendamt);


                // A null result is reported as no data before ZipName is read.
                if (zpf == null)
                    return ("Error! There is no data to display, for the selected date range.");

                string tcfilename = zpf.ZipName;
                // Same rule: only names beginning "NDT" are returned as is, and anything else
                // becomes an "Error! " message.
                return tcfilename.Substring(0, 3) != "NDT" ? "Error! " + tcfilename : tcfilename;

            }
            catch (System.Exception ex)
            {
                if (ex.Message.Contains("Invalid username/ password"))
                    return ("Alert! Invalid username/ password.Please create new Web Services user under Admin-> Control Panel-> Username/ password and rerun the process.");
                else
                    return (string.Format("Error! {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace));
            }
        }
    }
}
