/*
 * Exposes a JSON GET endpoint that runs bill data generation for one settlement date. It loads the
 * settlement master list from a compressed file, copies saved options onto it for each exchange
 * and group, and marks rows according to the requested bill type. The marked rows then go either
 * to one global generation call or through validation one row at a time. The user built from
 * configuration, financial year and firm is passed to each business-layer object constructed here.
 * When the first selected row asks for common contract numbers, a background job is started and
 * the method polls the shared job state before replying with a readable status string.
 */
using BLL;
using Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Handlers;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Xml.Serialization;

namespace FenraTo.Web.Services
{
    public partial class LDSifiService :  ILDSifiService
    {

        /// <summary>
        /// The reply is always a status string, either success, a "no settlement" notice, success
        /// text with per-row validation messages appended, or "Exception: ..." text.
        /// </summary>
        [WebGet(UriTemplate = "b?ex={ex}&dt={dt}&fy={fy}&fn={fn}&bt={bt}", ResponseFormat = WebMessageFormat.Json)]
        public string Bill(string Exchange, string TransactionDate,string FinancialYear,string FirmNumber,int BillType)
        {
            BillRequest _modBase = new BillRequest();
            AppendLogEntry("Message: Setting Base Info for BLL");
            // Default reply. It is replaced only by a global-generation message, extended by row
            // validation failures, or replaced by exception text in the catch block.
            string strMessage = "Bill Is Created Successfuly !";
            // Runs outside the try block, so an unparsable date propagates to the caller instead
            // of becoming an "Exception:" reply. A null string gives DateTime.MinValue.
            DateTime dtSettlementDate = Convert.ToDateTime(TransactionDate);
            // The user name is upper-cased but the password is not. Both come from configuration,
            // while year and firm come from the request.
            _modBase.User = new modUser
            {
                UserName = bllBase.WebConfigVal(null,"UserName").ToUpper(),
                Password = bllBase.WebConfigVal(null,"Password"),
                DataString = bllBase.WebConfigVal(null,"DataString"),
                FinancialYear = FinancialYear,
                FirmNumber = FirmNumber
            };
            AppendLogEntry(string.Format("Transaction Date : {0}",dtSettlementDate));

            #region "Save Setttlement Master..."
            // Both the live settlement master and the saved settlements are read through this one
            // object, so both use the same user context.
            bllBillDataGeneration _bllBillDataGeneration = new bllBillDataGeneration(_modBase.User);
            clsZipFile _objSettlementMasterFile;

            // TotalRecords is not used afterwards. The method only needs the returned file
            // descriptor, whose ZipName is resolved against the download path below.
            _objSettlementMasterFile = _bllBillDataGeneration.getSettlementMaster(0, 9, "", "", 0, dtSettlementDate, out int TotalRecords);

            // There are three early exits (no file, null list, empty list), and all three log and
            // return the same notice, so callers cannot tell them apart.
            if (_objSettlementMasterFile == null)
            {
                AppendLogEntry("Return Message: No Settlement Exchange found for date :");
                return "No Settlement Exchange found for date :";
            }
            // The file is read whole into memory and decompressed into entities. A missing file
            // throws here, outside the try block.
            var lstSettlementMaster = Compressor.DecompExecute<List<BillDataGenerationEntity>>(
            File.ReadAllBytes(Path.Combine(bllBase.getDownloadPath(""), _objSettlementMasterFile.ZipName)), "");

            if (lstSettlementMaster == null)
            {
                AppendLogEntry("Return Message: No Settlement Exchange found for date :");
                return "No Settlement Exchange found for date :";
            }
            else if (lstSettlementMaster.Count == 0)
            {
                AppendLogEntry("Return Message: No Settlement Exchange found for date :");
                return "No Settlement Exchange found for date :";
            }
            #endregion
            // Logs the full list as JSON before saved settings are applied. Together with the
            // later log lines this shows how the rows change at each stage.
            AppendLogEntry(string.Format("Setttlement Master List: \n {0}", new JavaScriptSerializer().Serialize(lstSettlementMaster)));

            // Splits on commas with no trimming, so "A, B" yields " B" with a leading space. A
            // null Exchange throws here.
            _modBase.ExchangeNames = Exchange.Split(',');

            #region Applying Bill Data Option from previous settings
             // Stays null when no saved settings file exists. Every later use checks for null
             // first, so the copy step is then skipped.
             List<BillDataGenerationEntity> LstAppliedSettings = null;
             _objSettlementMasterFile = _bllBillDataGeneration.getSavedSettlements();
             if (_objSettlementMasterFile == null)
                AppendLogEntry("no saved data found");
            else
               LstAppliedSettings = Compressor.DecompExecute<List<BillDataGenerationEntity>>(File.ReadAllBytes(Path.Combine(bllBase.getDownloadPath(""),
                    _objSettlementMasterFile.ZipName)), "");
           
            if (LstAppliedSettings == null)
                    AppendLogEntry("Count BillDataGenerationEntity: 0");
            AppendLogEntry(string.Format("AppliedSettings List: \n {0}", new JavaScriptSerializer().Serialize(LstAppliedSettings)));
            // Copies saved options onto live rows. A live row whose exchange and group have no
            // saved entry keeps the values it was loaded with.
            if (LstAppliedSettings != null)
            {
                if (LstAppliedSettings.Count > 0)
                {
                    // Groups only to get the distinct (ExchangeName, GroupCode) pairs. Each pair
                    // is then used to match live rows to saved rows.
                    var Settlementgrouped = LstAppliedSettings.GroupBy(settlement => new
                    {
                        settlement.ExchangeName,
                        settlement.GroupCode

                    }).Select(g => g.Key);

                    foreach (var settlementType in Settlementgrouped)
                    {
                        // Matches are by exact string equality on both keys, so a case or spacing
                        // difference between the saved and live data means no copy.
                        var lstMaster = lstSettlementMaster
                            .Where(x => x.ExchangeName == settlementType.ExchangeName && x.GroupCode == settlementType.GroupCode).ToList();

                        var lstAppliedMaster = LstAppliedSettings
                            .Where(x => x.ExchangeName == settlementType.ExchangeName && x.GroupCode == settlementType.GroupCode).ToList();

                        // Both lists come from ToList and are never null. The Count checks decide
                        // whether any copy happens for this pair.
                        if (lstMaster != null && lstMaster.Count > 0 && lstAppliedMaster != null && lstAppliedMaster.Count > 0)
                        {
                            foreach (var settlementMaster in lstMaster)
                            {

                                // Only the first saved row of each pair is used. If several saved
                                // rows share an exchange and group, the rest are ignored.
                                settlementMaster.PostingEnable = lstAppliedMaster[0].PostingEnable;
                                settlementMaster.SubscriptionEnable = lstAppliedMaster[0].SubscriptionEnable;
                                settlementMaster.FinPostingEnable = lstAppliedMaster[0].FinPostingEnable;
                                settlementMaster.IntradayzeroEnable = lstAppliedMaster[0].IntradayzeroEnable;
                                settlementMaster.SeriesCode = lstAppliedMaster[0].SeriesCode;
                                settlementMaster.SubBrokDate = lstAppliedMaster[0].SubBrokDate;
                                settlementMaster.Number = lstAppliedMaster[0].Number;
                                settlementMaster.TDSPer = lstAppliedMaster[0].TDSPer;
                                settlementMaster.TDSAcc = lstAppliedMaster[0].TDSAcc;
                                settlementMaster.BillDataOption = lstAppliedMaster[0].BillDataOption;
                                settlementMaster.RunOneSideBrok = lstAppliedMaster[0].RunOneSideBrok;
                                settlementMaster.RunDelBrok = lstAppliedMaster[0].RunDelBrok;
                                settlementMaster.RunCarryForBrok = lstAppliedMaster[0].RunCarryForBrok;
                                settlementMaster.RunTurnBrok = lstAppliedMaster[0].RunTurnBrok;
                                settlementMaster.RunOptWriteBrok = lstAppliedMaster[0].RunOptWriteBrok;
                                settlementMaster.RunMinBrok = lstAppliedMaster[0].RunMinBrok;
                                settlementMaster.IncludeBF = lstAppliedMaster[0].IncludeBF;
                                settlementMaster.OptionPreCheck = lstAppliedMaster[0].OptionPreCheck;
                                settlementMaster.ApplyMarket = lstAppliedMaster[0].ApplyMarket;
                                settlementMaster.IgnoreSEBIRule = lstAppliedMaster[0].IgnoreSEBIRule;
                                settlementMaster.WomenSpl = lstAppliedMaster[0].WomenSpl;
                                settlementMaster.ChargeMinProsFees = lstAppliedMaster[0].ChargeMinProsFees;
                                settlementMaster.DelBrokIgnoreScripSeperate = lstAppliedMaster[0].DelBrokIgnoreScripSeperate;
                                settlementMaster.MinBrokScripLevel = lstAppliedMaster[0].MinBrokScripLevel;
                                settlementMaster.ChgOrderBrokProsFees = lstAppliedMaster[0].ChgOrderBrokProsFees;

                                settlementMaster.SubscriptionSeriesCode = lstAppliedMaster[0].SubscriptionSeriesCode;
                                settlementMaster.SubscriptionDate = lstAppliedMaster[0].SubscriptionDate;
                                settlementMaster.ProceeBillData = lstAppliedMaster[0].ProceeBillData;
                                settlementMaster.NewGuidLines = lstAppliedMaster[0].NewGuidLines;
                                settlementMaster.RegSubBrokOnly = lstAppliedMaster[0].RegSubBrokOnly;
                                settlementMaster.ProceeGlobalBillData = lstAppliedMaster[0].ProceeGlobalBillData;
                                settlementMaster.UseSelectedSeries = lstAppliedMaster[0].UseSelectedSeries;
                                settlementMaster.SubscriptionCode = lstAppliedMaster[0].SubscriptionCode;
                                settlementMaster.SubscriptionSeriesName = lstAppliedMaster[0].SubscriptionSeriesName;
                                settlementMaster.SubNARRATION1 = lstAppliedMaster[0].SubNARRATION1;
                                settlementMaster.SubNARRATION2 = lstAppliedMaster[0].SubNARRATION2;
                                settlementMaster.SubNARRATION3 = lstAppliedMaster[0].SubNARRATION3;
                                settlementMaster.SubNARRATION4 = lstAppliedMaster[0].SubNARRATION4;
                                settlementMaster.Narration1 = lstAppliedMaster[0].Narration1;
                                settlementMaster.Narration2 = lstAppliedMaster[0].Narration2;
                                settlementMaster.Narration3 = lstAppliedMaster[0].Narration3;
                                settlementMaster.Narration4 = lstAppliedMaster[0].Narration4;
                                settlementMaster.SubscriptionApplyGST = lstAppliedMaster[0].SubscriptionApplyGST;
                                settlementMaster.SubscriptionCGST = lstAppliedMaster[0].SubscriptionCGST;
                                settlementMaster.SubscriptionSGST = lstAppliedMaster[0].SubscriptionSGST;
                                settlementMaster.SubscriptionIGST = lstAppliedMaster[0].SubscriptionIGST;
                                settlementMaster.SubscriptionUGST = lstAppliedMaster[0].SubscriptionUGST;
                                // These two flags are forced off rather than copied. Only the
                                // BillType -1 step below can turn SubscriptionEnable1 back on.
                                settlementMaster.SubscriptionEnable1 = false;
                                settlementMaster.PostingEnable1 = false;
                                settlementMaster.LevelCode1 = lstAppliedMaster[0].LevelCode1;
                                settlementMaster.LevelCode2 = lstAppliedMaster[0].LevelCode2;
                                settlementMaster.LevelCode3 = lstAppliedMaster[0].LevelCode3;
                                settlementMaster.LevelCode4 = lstAppliedMaster[0].LevelCode4;
                                settlementMaster.LevelName1 = lstAppliedMaster[0].LevelName1;
                                settlementMaster.LevelName2 = lstAppliedMaster[0].LevelName2;
                                settlementMaster.LevelName3 = lstAppliedMaster[0].LevelName3;
                                settlementMaster.LevelName4 = lstAppliedMaster[0].LevelName4;
                                settlementMaster.SubBrokNarration = lstAppliedMaster[0].SubBrokNarration;
                            }
                        }
                    }
                }
            }
            #endregion

            AppendLogEntry(string.Format("Final Setttlement Master List: \n {0}", new JavaScriptSerializer().Serialize(lstSettlementMaster)));

            // Each BillType selects one step. With -1, only rows whose BSE_Depo is false get
            // SubscriptionEnable1 set, and no selection flag is set. Unless a row already had a
            // flag from its loaded data, the filter below then finds nothing.
            if (BillType == -1)
                lstSettlementMaster.Where(x => x.BSE_Depo == false).ToList().ForEach(x => x.SubscriptionEnable1 = true);
            // Types 0 to 3 each set one selection flag on the rows that the matching predicate on
            // _modBase accepts (0 Normal_Flag, 1 BSE_Depo, 2 Odd_Flag, 3 BSE_Odd). Any other value
            // selects nothing here.
            if(BillType == 0)
                lstSettlementMaster.Where(_modBase.CheckOperationSegmentPermitted).ToList().ForEach(x => x.Normal_Flag = true);
            if (BillType == 1)
                lstSettlementMaster.Where(_modBase.CheckOperationSegmentPermittedTwo).ToList().ForEach(x => x.BSE_Depo = true);
            if (BillType == 2)
                lstSettlementMaster.Where(_modBase.CheckOperationSegmentPermittedThree).ToList().ForEach(x => x.Odd_Flag = true);
            if (BillType == 3)
                lstSettlementMaster.Where(_modBase.CheckOperationSegmentPermittedFour).ToList().ForEach(x => x.BSE_Odd = true);

            AppendLogEntry(string.Format("After Bill Type Filter Setttlement Master List: \n {0}", new JavaScriptSerializer().Serialize(lstSettlementMaster)));

            // Starts empty so that a failure before the assignment below leaves a valid list.
            List <BillDataGenerationEntity> AllData = new List<BillDataGenerationEntity>();

            try
            {
                #region Process and Bill Data Generation
                // These are set by group code in the second branch below. Only BillType0Processed
                // and BillType1Processed are read afterwards, to decide chkNormalOdd.
                bool BillType0Processed = false;
                bool BillType1Processed = false;
                bool BillType2Processed = false;
                bool BillType3Processed = false;


                // Keeps any row with at least one selection flag and orders by BillGenerationType.
                // After this, AllData[0] is the row with the lowest generation type, and it alone
                // decides which path is taken below.
                AllData = lstSettlementMaster.Where(x => x.Normal_Flag == true || x.Odd_Flag == true || x.BSE_Depo == true || x.BSE_Odd == true)
                    .OrderBy(x => x.BillGenerationType).ToList();

                AppendLogEntry(string.Format("Column Applied Setttlement Master List: \n {0}",
                    new JavaScriptSerializer().Serialize(AllData)));

                // With no selected rows, the method skips all processing and returns the success
                // text unchanged.
                if (AllData.Count > 0)
                {
                    // Shared state between this request and the background job. The wait loop
                    // further down reads Status from this object.
                    BillJobState _modArgument = new BillJobState();
                    _modArgument.Rules = _modBase;
                    _modArgument.Status = string.Empty;

                    // This check and the ProcessGlobalBillDone check below are separate. When this
                    // one holds, ProcessGlobalBillDone is false, so the row-by-row branch also
                    // runs after the job starts.
                    if (AllData[0].GenComContNo && !AllData[0].ProcessGlobalBillDone)
                    {
                        BackgroundBillJob objActionArgument = new BackgroundBillJob();
                        objActionArgument.Context = _modArgument;
                        AppendLogEntry("Process - Generate common contract Number Process Started.");

                        objActionArgument.Bills = new List<BillDataGenerationEntity>();

                        // Every selected row is queued in order. Only the final one gets
                        // LastRecord = true. For example, with three rows, index 2 is marked.
                        for (int i = 0; i < AllData.Count; i++)
                        {
                            BillDataGenerationEntity objaMaster = AllData[i];
                            if (i == (AllData.Count - 1))
                                objaMaster.LastRecord = true;

                            objActionArgument.Bills.Add(objaMaster);
                        }

                        if (objActionArgument.Bills.Count > 0)
                        {
                            // Setting Status before StartNew means the wait loop sees "Generate"
                            // even if the task has not yet begun.
                            objActionArgument.Context.Status = "Generate";
                            // The task is not awaited or stored. The only link back to it is
                            // Context.Status, which the loop at the end polls.
                            Task taskTransferRecords = Task.Factory.StartNew(objActionArgument.Run);
                        }
                    }

                    // With the global flag set on the first row, all rows go to a single global
                    // call, and none of the per-row flag clearing or validation below runs.
                    if (AllData[0].ProcessGlobalBillDone)
                    {
                        AppendLogEntry("In Global Bill Data");

                        string Message = new bllValidateBillDataGeneration(_modArgument.Rules.User).GlobalBillDataGeneration(AllData);
                        // An empty or null result leaves the default success text. Any other text
                        // becomes the whole reply.
                        if (!string.IsNullOrEmpty(Message))
                        {
                            strMessage = Message;
                            AppendLogEntry("Global Bill Data: " + Message);
                        }
                    }

                    else
                    {

                        // First pass: resets row status and clears the selection flag for the
                        // row's own group code. This leaves each row flagged only where the
                        // validation loop below sets flags again.
                        foreach (var settlementMaster in AllData)
                        {
                            settlementMaster.RowStatus = "";

                            switch (settlementMaster.GroupCode)
                            {
                                // "O" sets BillType1Processed and "BN" sets BillType2Processed.
                                // This pairing differs from the BillType numbers used above.
                                case "N":
                                    settlementMaster.Normal_Flag = false;
                                    BillType0Processed = true;
                                    break;
                                case "O":
                                    settlementMaster.Odd_Flag = false;
                                    BillType1Processed = true;
                                    break;
                                case "BN":
                                    settlementMaster.BSE_Depo = false;
                                    BillType2Processed = true;
                                    System.Console.WriteLine(BillType2Processed);
                                    break;
                                case "BO":
                                    settlementMaster.BSE_Odd = false;
                                    BillType3Processed = true;
                                    System.Console.WriteLine(BillType3Processed);
                                    break;
                            }
                            // A group code outside N, O, BN and BO gets all four selection flags
                            // set rather than cleared.
                            if (settlementMaster.GroupCode != "O" && settlementMaster.GroupCode != "N"
                                && settlementMaster.GroupCode != "BN" && settlementMaster.GroupCode != "BO")
                            {
                                settlementMaster.BSE_Depo = settlementMaster.BSE_Odd = settlementMaster.Odd_Flag = settlementMaster.Normal_Flag = true;
                            }
                            // Turns off every Enable option for each row before validation,
                            // whatever the saved settings held.
                            settlementMaster.EnableBillDataOption = false;
                            settlementMaster.EnableChgOrderBrokProsFees = false;
                            settlementMaster.EnableChargeMinProsFees = false;
                            settlementMaster.EnableProsFees = false;
                            settlementMaster.EnableNewGuideLines = false;
                            settlementMaster.EnableRunCarryForBrok = false;
                            settlementMaster.EnableRunDelBrok = false;
                            settlementMaster.EnableRunOptWriteBrok = false;
                            settlementMaster.EnableRunOneSideBrok = false;
                            settlementMaster.EnableRunMinBrok = false;
                            settlementMaster.SubscriptionEnable1 = false;
                            settlementMaster.PostingEnable1 = false;
                            settlementMaster.EnableGenComContNo = false;
                            settlementMaster.EnableGenContNo = false;
                            settlementMaster.EnableIncAucContGen = false;

                        }
                        foreach (var settlementMaster in AllData)
                        {
                            // chkNormalOdd is true for a row in one of the four known groups only
                            // when both an "N" row and an "O" row were present in AllData. It is
                            // false for every row otherwise.
                            if ((BillType0Processed == true && BillType1Processed == true)
                                && (settlementMaster.GroupCode == "O" || settlementMaster.GroupCode == "N" || settlementMaster.GroupCode == "BN" || settlementMaster.GroupCode == "BO"))
                            {
                                settlementMaster.chkNormalOdd = true;
                            }
                            else
                                settlementMaster.chkNormalOdd = false;
                        }

                        AppendLogEntry(string.Format("After Process flag => snu query : {0}", new JavaScriptSerializer().Serialize(AllData)));

                        // i counts rows so that the first row is never given flags carried over
                        // from earlier successes.
                        int i = 0;
                        int intCount = AllData.Count();

                        bool IsNormal = false;
                        bool IsOdd = false;
                        bool IsBSE_Depo = false;
                        bool IsBSE_Odd = false;
                        String Message = string.Empty;

                        AppendLogEntry("Process - Inserting . . .");

                        // The licence date is fetched once and stored on the shared user. Each
                        // validator created in the loop receives that same user.
                        _modArgument.Rules.User.dLicencedt = new bllService1(_modArgument.Rules.User).getLicDate();

                        foreach (var settlementMaster in AllData)
                        {
                            // Every row is tagged with the firm number from the request before it
                            // is validated.
                            settlementMaster._gcLicval = FirmNumber;
                            if (i > 0)
                            {
                                // This carries success across related groups. For example, with
                                // rows N, O: if N validates with no message, IsNormal becomes
                                // true, and the O row at i = 1 gets both Odd_Flag and Normal_Flag
                                // set before its own validation.
                                if (settlementMaster.GroupCode == "N" || settlementMaster.GroupCode == "O")
                                {
                                    if (IsNormal || IsOdd)
                                    {
                                        settlementMaster.Odd_Flag = settlementMaster.Normal_Flag = true;
                                    }
                                }

                                // The same carry-over applies to the BSE groups. A successful BN
                                // or BO row makes later BN or BO rows carry both BSE flags.
                                if (settlementMaster.GroupCode == "BN" || settlementMaster.GroupCode == "BO")
                                {
                                    if (IsBSE_Depo || IsBSE_Odd)
                                    {
                                        settlementMaster.BSE_Odd = settlementMaster.BSE_Depo = true;
                                    }
                                }

                            }

                            // A new validator is built for each row. The second argument is always
                            // true here.
                            Message = new bllValidateBillDataGeneration(_modArgument.Rules.User).ValidateBillDataGeneration(settlementMaster, true);

                            // An empty message means the row passed, and its group is recorded so
                            // that later rows of related groups get the flags set above.
                            if (Message.Length == 0)
                            {
                                if (settlementMaster.GroupCode == "O")
                                    IsOdd = true;

                                if (settlementMaster.GroupCode == "N")
                                    IsNormal = true;

                                if (settlementMaster.GroupCode == "BN")
                                    IsBSE_Depo = true;

                                if (settlementMaster.GroupCode == "BO")
                                    IsBSE_Odd = true;


                            }
                            else
                            {
                                // For the four known groups, a reply that begins with "S1" gets
                                // those two characters replaced by "SS" before the failure text is
                                // appended.
                                if ((settlementMaster.GroupCode == "N" || settlementMaster.GroupCode == "O" || settlementMaster.GroupCode == "BN" || settlementMaster.GroupCode == "BO"))
                                    if (strMessage.Substring(0, 2) == "S1")
                                        strMessage = "SS" + strMessage.Substring(2);
                                // Failures accumulate. Each failing row appends "(exchange-group)"
                                // plus its message to the reply, so two failures produce two such
                                // segments after the success text.
                                strMessage = strMessage + "(" + settlementMaster.ExchangeName + "-" + settlementMaster.GroupCode + ")" + Message;
                                AppendLogEntry("Exception " + settlementMaster.ExchangeName + "-" + settlementMaster.GroupCode + ")" + Message + "(");
                            }

                            i = i + 1;
                        }
                    }

                    // Status is non-empty only when the background job was started, so requests
                    // without that job never enter the wait.
                    if (!string.IsNullOrWhiteSpace(_modArgument.Status))
                    {
                        // Polls every five seconds. The request thread stays blocked until Status
                        // holds something other than "Generate".
                        while (_modArgument.Status == "Generate")
                        {
                            Thread.Sleep(5000);
                        }
                    }

                }
                #endregion
            }
            catch (Exception exp)
            {
                // Any exception inside the try block, including from validation or the wait, ends
                // processing. If it is thrown before the wait loop, the reply is returned without
                // waiting for a background job already started.
                AppendLogEntry("Exception: " + exp.Message + "(" + exp.StackTrace);
                // Only the outer exception message reaches the caller. The inner exception, if
                // any, is written to the log only.
                strMessage = "Exception: " + exp.Message;

                if (exp.InnerException != null)
                    AppendLogEntry("Exception: " + exp.InnerException.Message + "(" + exp.InnerException.StackTrace);
            }

            AppendLogEntry("Process Complete !!!");

            // Returns whichever text the steps above left in strMessage.
            return strMessage;
        }

    }
}
