/*
 * Runs a scheduled job from a page request. It decodes the Company query value into user, firm and
 * year details, calls FetchNseShareOutDetails with the codes "FRB" and then "FRB1", and stores job
 * records through BLLValtetoScheduler.InsertFinishedJobDetails. FetchNseShareOutDetails posts a
 * login request to get a token, then posts a dated request for the ISIN. From the reply it cuts
 * out the ArrayOfDetailsNSEShareOut XML block and converts it to a DataSet; for each
 * DetailsNSEShareOut row it books a cash/bank voucher through WriteCashBank and runs an insert
 * built from that row. Session2 is filled in Page_Load before the helpers run, and every
 * business-layer call takes it.
 */
using App.Packaging;
using BLL;
using DevExpress.XtraPrinting;
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Model;
using System.Text;
using System.Globalization;

namespace FenraTo.Web.AutoJob
{
    public class GalvetroApi : System.Web.UI.Page
    {
        protected HtmlForm form1;
        /// <summary>
        /// Built in Page_Load from the decoded query value. If an exception happens before it is
        /// assigned, the catch block passes null to BLLValtetoScheduler.
        /// </summary>
        private Model.modUser Session2 = null;
        protected void Page_Load(object sender, EventArgs e)
        {
            // One log object is reused for every job record below, so each later insert carries
            // the Status and remarks of the previous step unless they are overwritten.
            ValtetoFinishJobLog ValtetoFinishJobLog = new Model.ValtetoFinishJobLog();
            ValtetoFinishJobLog.JobName = "Auto Get Holding From NSE";
            try
            {
                string sQueryString = string.Empty;
                string sCompany = string.Empty;
                string sDeCodeData = string.Empty;
                // When Company is missing or blank, sDeCodeData stays empty and Split yields one
                // empty element. Reading sSplitData[1] then throws IndexOutOfRangeException, which
                // the catch stores as a job error.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Company"]))
                {
                    sCompany = Request.QueryString["Company"].ToString();
                    sDeCodeData = BLL.Protector.DeCodeData(sCompany);

                }
                // The decoded value is pipe-separated with at least six fields: 0 user name, 1
                // password, 2 data string, 4 firm number, 5 financial year. Index 3 is not read.
                string[] sSplitData = sDeCodeData.Split('|');
                Session2 = new modUser();
                Session2.UserName = sSplitData[0];
                Session2.Password = sSplitData[1];
                Session2.DataString = sSplitData[2];
                Session2.FirmNumber = sSplitData[4];
                Session2.FinancialYear = sSplitData[5];

                // The "~LD~" marker is stripped only from the job name; Session2.FirmNumber keeps
                // it for the queries in the helpers.
                ValtetoFinishJobLog.JobName = "Auto Get Holding From NSE-FirmNo:" + Session2.FirmNumber.Replace("~LD~", "");
                BLL.bllBase.WriteLog("AutoAcceptNseShareOutApi", "FirmNumber:" + Session2.FirmNumber, "CompanyList", true, true);

                // The helper returns the token it obtained, or an empty string when the reply held
                // no share-out block. The remarks record only whether a value came back and mask
                // it as asterisks.
                string strApiOut = FetchNseShareOutDetails("FRB", "IN4886G01013");
                ValtetoFinishJobLog.Status = "Completed";
                ValtetoFinishJobLog.JobRemarks = "FRB API Completed:" + (string.IsNullOrWhiteSpace(strApiOut) ? "" : "****");
                BLL.BLLValtetoScheduler BLLValtetoScheduler = new BLL.BLLValtetoScheduler(Session2);
                // Status is set to Completed only once; the FRB1 record reuses it.
                string strResult = BLLValtetoScheduler.InsertFinishedJobDetails(ValtetoFinishJobLog);

                string strApiOut1 = FetchNseShareOutDetails("FRB1", "IN4886G01013");
                ValtetoFinishJobLog.JobRemarks = "FRB1 API Completed:" + (string.IsNullOrWhiteSpace(strApiOut1) ? "" : "****");
                string strResult1 = BLLValtetoScheduler.InsertFinishedJobDetails(ValtetoFinishJobLog);

                string strResult2 = BLLValtetoScheduler.InsertFinishedJobDetails(ValtetoFinishJobLog);

            }
            catch (Exception ExceptionMail)
            {
                // These assignments overwrite whatever the try block left. The remarks join the
                // exception message and its stack trace.
                ValtetoFinishJobLog.Status = "Finished Job Error";
                ValtetoFinishJobLog.JobRemarks = "Exception:" + ExceptionMail.Message + "Stack Track:" + ExceptionMail.StackTrace;
                string strResult = new BLL.BLLValtetoScheduler(Session2).InsertFinishedJobDetails(ValtetoFinishJobLog);
                BLL.bllBase.WriteLog("AutoAcceptNseShareOutApi", ExceptionMail.Message + "Stack Track:" + ExceptionMail.StackTrace, "CompanyList", true, true);
            }

        }

        /// <summary>
        /// Returns the token from the login call, or an empty string when no share-out block is
        /// found. Exceptions are logged and rethrown to Page_Load. CompanyCode goes into the
        /// request body and also picks the transaction type in WriteCashBank; ISIN is appended to
        /// the request URL.
        /// </summary>
        private string FetchNseShareOutDetails(string CompanyCode, string ISIN)
        {
            // The login body is built from fixed text and two configuration values read through
            // WebConfigVal. Both requests use the NSEDematServiceAPI base address, each with a
            // different suffix.
            string PostData = StringTable.ReadString(49334) + BLL.bllBase.WebConfigVal(Session2, StringTable.ReadString(49415)) + StringTable.ReadString(49452) + BLL.bllBase.WebConfigVal(Session2, StringTable.ReadString(49483));
            string complete_path = BLL.bllBase.WebConfigVal(Session2, "NSEDematServiceAPI") + StringTable.ReadString(49553);
            string sToken = string.Empty;
            try
            {
                BLL.bllBase.WriteLog(StringTable.ReadString(49604), StringTable.ReadString(49621), "CompanyList", true, true);
                // ASCII encoding turns any non-ASCII character in the configuration values into
                // '?'.
                byte[] byteArray = Encoding.ASCII.GetBytes(PostData);
                // sToken is still empty here, so the login request is sent without a token.
                string shareholders = new BLL.bllBeneficiaryHolding(Session2).getNSEHoldStatApi(byteArray, complete_path, sToken, StringTable.ReadString(49604), "", "");
                BLL.bllBase.WriteLog(StringTable.ReadString(49604), StringTable.ReadString(49644), "CompanyList", true, true);

                DataTable dtToken = new BLL.bllBeneficiaryHolding(Session2).JsonStringToDataTable(shareholders);
                // The token is taken from the first row of the parsed reply. If there are no rows
                // or the expected column is absent, sToken stays empty.
                if (dtToken != null && dtToken.Rows.Count > 0 && dtToken.Columns.Contains(StringTable.ReadString(49673)))
                    sToken = Convert.ToString(dtToken.Rows[0][StringTable.ReadString(49673)]).Trim();
                BLL.bllBase.WriteLog(StringTable.ReadString(49604), StringTable.ReadString(49698) + (string.IsNullOrWhiteSpace(sToken) ? "" : "****"), "CompanyList", true, true);

                // Only the first ten characters of getFileName() are used, both to date the
                // request and to name the saved XML file.
                string sFileDate = StringTable.ReadString(49715) + BLL.bllBase.getFileName().Substring(0, 10);
                string sRequestData = StringTable.ReadString(49720) + sFileDate + StringTable.ReadString(49831) + CompanyCode + StringTable.ReadString(49928);
                BLL.bllBase.WriteLog(StringTable.ReadString(49604), StringTable.ReadString(49983) + sRequestData, "CompanyList", true, true);

                byteArray = Encoding.ASCII.GetBytes(sRequestData);
                complete_path = BLL.bllBase.WebConfigVal(Session2, "NSEDematServiceAPI") + StringTable.ReadString(50000) + ISIN;
                // Without a token the second request is skipped, and the login reply goes through
                // the XML extraction below in its place.
                if (!string.IsNullOrWhiteSpace(sToken))
                    shareholders = new BLL.bllBeneficiaryHolding(Session2).getNSEHoldStatApi(byteArray, complete_path, sToken, StringTable.ReadString(49604), "", "");
                BLL.bllBase.WriteLog(StringTable.ReadString(49604), StringTable.ReadString(50019) + shareholders, "CompanyList", true, true);

                // The declaration is removed so that exactly one is prefixed when the block is cut
                // out below.
                if (shareholders.Contains("<?xml version=\"1.0\" encoding=\"utf-8\"?>"))
                    shareholders = shareholders.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "");

                string xmlstring = "";

                // If ServiceFile.txt exists in the download folder, its contents replace the
                // service reply entirely.
                if (File.Exists(BLL.bllBase.getDownloadPath("", false) + "ServiceFile.txt"))
                {
                    shareholders = File.ReadAllText(BLL.bllBase.getDownloadPath("", false) + "ServiceFile.txt");
                }
                // Substring copies from the opening tag up to the closing tag, excluding it, and
                // the closing tag is then re-added. For example, with the opening tag at 40 and
                // the closing tag at 540, it copies 500 characters. If the closing tag is missing,
                // the length is negative and Substring throws ArgumentOutOfRangeException.
                if (shareholders.IndexOf("<ArrayOfDetailsNSEShareOut") >= 0)
                    xmlstring = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + shareholders.Substring(shareholders.IndexOf("<ArrayOfDetailsNSEShareOut"), shareholders.IndexOf("</ArrayOfDetailsNSEShareOut>") - shareholders.IndexOf("<ArrayOfDetailsNSEShareOut")) + "</ArrayOfDetailsNSEShareOut>";

                if (string.IsNullOrWhiteSpace(xmlstring) || !xmlstring.Contains("DetailsNSEShareOut"))
                    return "";

                // The converted DataSet is written to a file named with the request date before
                // any row is processed.
                DataSet dsRowdata = new BLL.bllBeneficiaryHolding(Session2).NewtonsoftConvertDataSet(xmlstring);
                BLL.XmlFileWriter.DataSetToXml(dsRowdata, StringTable.ReadString(50156) + sFileDate);

                if (dsRowdata.Tables["DetailsNSEShareOut"] != null)
                {
                    string sSep = StringTable.ReadString(50742);
                    foreach (DataRow dr in dsRowdata.Tables["DetailsNSEShareOut"].Rows)
                    {
                        // The voucher result can be an error text from WriteCashBank. It is padded
                        // and cut to exactly 299 characters: a 20-character result gains 279
                        // spaces, and a 400-character one loses its last 101.
                        string sPadCLID1 = WriteCashBank(dr, CompanyCode).PadRight(300, ' ').Substring(0, 299);
                        string sInsertQry = StringTable.ReadString(50181);
                        // Every value passes through SqlValue, which doubles single quotes before
                        // the value is joined into the query text.
                        sInsertQry = sInsertQry + StringTable.ReadString(50721) + SqlValue(Session2.FirmNumber)
                            + sSep + SqlValue(dr[StringTable.ReadString(50749)])
                            + sSep + SqlValue(dr[StringTable.ReadString(50776)])
                            + sSep + SqlValue(dr[StringTable.ReadString(50799)])
                            + sSep + SqlValue(dr[StringTable.ReadString(50820)])
                            + sSep + SqlValue(dr[StringTable.ReadString(50841)])
                            + StringTable.ReadString(50850) + SqlValue(dr["shareout"])
                            + StringTable.ReadString(50868) + SqlValue(dr[StringTable.ReadString(50873)])
                            + sSep + SqlValue(dr["facevalue"])
                            + sSep + SqlValue(dr[StringTable.ReadString(50907)])
                            + sSep + SqlValue(dr[StringTable.ReadString(50924)])
                            + sSep + SqlValue(dr["amccode"])
                            + StringTable.ReadString(50978) + SqlValue(dr["rdate"])
                            + StringTable.ReadString(51036) + SqlValue(dr[StringTable.ReadString(51093)])
                            + sSep + SqlValue(dr[StringTable.ReadString(51110)])
                            + sSep + SqlValue(sPadCLID1)
                            + StringTable.ReadString(51143);
                        // The returned table is not read.
                        DataTable dtInsert = new BLL.bllLDClassLibrary(Session2).LD_DataTable(sInsertQry);
                    }
                }
            }
            catch (Exception e)
            {
                BLL.bllBase.WriteLog(StringTable.ReadString(49604), e.Message + "Stack Track:" + e.StackTrace, "CompanyList", true, true);
                throw e;
            }

            return sToken;
        }

        /// <summary>
        /// Books one cash/bank voucher for a share-out row through CashBankProcedure and returns
        /// its result text. It returns a fixed message when the amccode lookup finds nothing. On an
        /// exception it returns the message and stack trace instead of throwing, so the caller
        /// stores that text in the insert like any other result.
        /// </summary>
        private string WriteCashBank(DataRow dr, string sMode)
        {
            try
            {
                // rdate must begin with a yyyy-MM-dd date; only those ten characters are parsed,
                // and the date is rewritten as dd/MM/yyyy. A shorter or differently formatted
                // value throws and ends in the catch.
                DateTime dtDepDate = DateTime.ParseExact(Convert.ToString(dr["rdate"]).Substring(0, 10), "yyyy-MM-dd", new CultureInfo("en-US"));

                string sDepDate = dtDepDate.ToString("dd/MM/yyyy");
                // Only "FRB" gives REVERSAL, and later the received ledger. Any other code,
                // including "FRB1", gives PAYOUT and the payment ledger.
                string sTransType = sMode == "FRB" ? "REVERSAL" : "PAYOUT";
                string sAccountNo = "1972452050";
                // A DBNull shareout throws InvalidCastException. Text is parsed with the current
                // culture.
                double sAmount = Convert.ToDouble(dr["shareout"]);
                string sFaceValue = Convert.ToString(dr["facevalue"]);
                Model.CashBankParam Param = new Model.CashBankParam();
                Param.iccashbankvouchernumber = StringTable.ReadString(51209);
                Param.icuseraction = "ADD";
                Param.icfirmnumber = Session2.FirmNumber;
                Param.icfinancialyear = Session2.FinancialYear;

                string sOpertaorOneLongName = "";
                string sOpertaorTwoLongName = "";
                string sScrip = "";

                // The lookup filters on firm number and amccode and reads only the first row:
                // column 0 is the second operator name, column 1 the first, and column 2 the
                // scrip.
                DataTable dt11 = new BLL.bllLDClassLibrary(Session2).LD_DataTable(
                          StringTable.ReadString(51238) + SqlValue(Session2.FirmNumber) + StringTable.ReadString(51586) + SqlValue(dr["amccode"]) + StringTable.ReadString(51643) + SqlValue(Session2.FirmNumber) + StringTable.ReadString(52385) + SqlValue(dr["amccode"]) + StringTable.ReadString(52458));
                if (dt11 != null && dt11.Rows.Count > 0)
                {
                    sOpertaorOneLongName = Convert.ToString(dt11.Rows[0][1]).Trim();
                    sScrip = Convert.ToString(dt11.Rows[0][2]).Trim();
                    sOpertaorTwoLongName = Convert.ToString(dt11.Rows[0][0]).Trim();
                }
                else
                {
                    return StringTable.ReadString(52892);
                }

                string sLedger;

                sLedger = sMode == "FRB" ? "Transit Received A/c" : "Transit Payment A/c";

                string sNarrationOne = StringTable.ReadString(53119);
                string sNarrationTwo = StringTable.ReadString(5241) + sOpertaorTwoLongName + StringTable.ReadString(53194) + Convert.ToString(dr["amccode"]);
                string sNarrationThree = StringTable.ReadString(53229) + sOpertaorOneLongName;
                string sVoucherNumber = Param.iccashbankvouchernumber;

                string sSep = StringTable.ReadString(50742);
                // The starting voucher number must have at least seven characters. Its first two
                // characters and characters 2 to 6 are passed as separate keys to fetch the next
                // serial.
                string Qry = StringTable.ReadString(53264) + SqlValue(Session2.FirmNumber) + sSep + SqlValue(Session2.FinancialYear) + sSep + SqlValue(sVoucherNumber.Substring(2, 5)) + sSep + SqlValue(sVoucherNumber.Substring(0, 2)) + StringTable.ReadString(53341);
                DataTable dtVoucher = new BLL.bllLDClassLibrary(Session2).LD_DataTable(Qry);
                if (dtVoucher != null && dtVoucher.Rows.Count > 0)
                {
                    // A returned serial is zero-padded to seven digits, so 42 becomes 0000042. It
                    // is then formatted with the first seven characters of the starting number.
                    Param.iccashbankvouchernumber = string.Format(StringTable.ReadString(44796), sVoucherNumber.Substring(0, 7), dtVoucher.Rows[0][0].ToString().PadLeft(7, '0'));
                }

                string sJoin = StringTable.ReadString(1177);
                // The main and detail strings are delimited records joined by sJoin. Each ledger
                // and narration field is padded and cut to 44 characters, so a short name keeps
                // its width and a long one is truncated.
                Param.iccashbankmain = sDepDate + sJoin + Param.iccashbankvouchernumber + sJoin + sTransType + sJoin + sAccountNo + sJoin + sScrip
                    + StringTable.ReadString(53366) + sAmount.ToString() + StringTable.ReadString(53371);
                Param.iccashbankdetail = sOpertaorTwoLongName + StringTable.ReadString(53464) + sAmount.ToString() + StringTable.ReadString(53471) + sOpertaorOneLongName
                    + sJoin + Convert.ToString(dr["amccode"])
                    + sJoin + sLedger.PadRight(45, ' ').Substring(0, 44)
                    + sJoin + sNarrationOne.PadRight(45, ' ').Substring(0, 44)
                    + sJoin + sNarrationTwo.PadRight(45, ' ').Substring(0, 44)
                    + sJoin + sNarrationThree.PadRight(45, ' ').Substring(0, 44)
                    + StringTable.ReadString(53486) + sFaceValue + StringTable.ReadString(53497);

                Param.icAutoVoucher = false;
                return new BLL.bllCashBankPayDetails(Session2).CashBankProcedure(Param);
            }
            catch (Exception ex)
            {
                return ex.Message + StringTable.ReadString(12451) + ex.StackTrace;
            }
        }

        /// <summary>
        /// Convert.ToString turns null and DBNull into an empty string. Doubling each single quote
        /// lets the value sit between quotes in SQL text.
        /// </summary>
        private static string SqlValue(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }

}
