/*
 * Builds the list of clients, contract notes and formats for manual mail sending on a report date,
 * and returns it with the path of an uploaded data file. Contracts are fetched through
 * JobReportBll using the current user's credentials. Fii contracts are then matched against client
 * and family formats from MailSending and against the Fii status for that date. Other contracts
 * are mapped directly. The fetched contracts, including any placeholders added for family formats,
 * are serialized and uploaded, and that path comes back through DatPath.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Web.UI;
using BLL;
using BLL.Helpers;
using BLL.Mailing;
using DevExpress.XtraReports.UI;
using FenraTo.Web.Helper;
using Model;

namespace FenraTo.Web.Service
{
    public partial class ServiceAddon
    {
        /// <summary>
        /// FilterType, Code and segment reach only the Fii fetch. The non-Fii path ignores them and
        /// skips the format and status matching.
        /// </summary>
        [OperationContract]
        public List<ClientDetail> getManualSendingData(DateTime rptDate, int FinancialYear, bool IsFii, out String DatPath, String FilterType = "", String Code = "", String segment = "")
        {
            try
            {
                var result = new { dtSchedule1Report = new List<ClientDetail>() };
                JobReportBll oJobReport = new JobReportBll();
                List<Contract> dt = new List<Contract>();
                if (IsFii)
                {
                    // Contracts with a null segmentFii are dropped here, so every Fii row later
                    // has a segment to match on.
                    dt = oJobReport.getContractFii(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, rptDate.Date,
                                                                  FinancialYear, FilterType, Code, segment).Select(e => e).Where(r => r.segmentFii != null).ToList(); ;
                }
                else
                {
                    dt = oJobReport.getContract(currentUser.UserName, currentUser.Password, currentUser.DataString, currentUser.FirmNumber, rptDate.Date, FinancialYear);
                }
                // The text is appended with no line break, so the log grows as one run of
                // messages.
                if (dt.Count > 0)
                {
                    File.AppendAllText(String.Format(string.Format(@"{0}\Stored\Jobs.txt", AppDomain.CurrentDomain.BaseDirectory)), "Contract Fetched");
                }
                else
                {
                    File.AppendAllText(String.Format(string.Format(@"{0}\Stored\Jobs.txt", AppDomain.CurrentDomain.BaseDirectory)), "Contract not Fetched");
                }
                result = new
                {
                    dtSchedule1Report = new List<ClientDetail>()
                };
                if (IsFii)
                {
                    List<FiiFormats> FormatsFii = new List<FiiFormats>();
                    List<ClientDetail> cnctList = new List<ClientDetail>();
                    // Rebuilds the list from dt with only the Fii fields, so Segment and Exchange
                    // are set and IsFamilyFormat starts false.
                    result = new { dtSchedule1Report = dt.Select(e => new ClientDetail { CLientCode = e.ClientCode, FormatNo = e.Formats, Clientname = e.ClientName, FamilyCode = e.FamilyCode, FamilyName = e.FamilyName, ContractNo = e.ContractNo, Booktype = e.Booktype, ClientCountry = e.cClientdomicilecountry, FamilyCountry = e.cFamilydomicilecountry, IsFamilyFormat = false, Segment = e.segmentFii, Exchange = e.Exchange }).ToList() };
                    // The de-duplicated list is used only to drive the per-client format lookups
                    // below.
                    result = new { dtSchedule1Report = result.dtSchedule1Report.Distinct(new ListComparer()).ToList() };
                    if (result.dtSchedule1Report.Count > 0)
                    {
                        foreach (var client in result.dtSchedule1Report)
                        {
                            var cFormats = new MailSending().GetClientFormats(currentUser, client.CLientCode, client.Segment);
                            foreach (var format in cFormats)
                            {
                                // A client format of "All" after trimming is not recorded. Such
                                // rows can come back only as family-member copies in cnctList.
                                if (!format.Trim().Equals("All"))
                                {
                                    FormatsFii.Add(new FiiFormats() { ClientCode = client.CLientCode, Formats = format, Segment = client.Segment });
                                }
                            }
                        }
                        // Starts again from the full, non-distinct contract list, so duplicates
                        // removed for the lookups are present again before matching.
                        result = new { dtSchedule1Report = dt.Select(e => new ClientDetail { CLientCode = e.ClientCode, FormatNo = e.Formats, Clientname = e.ClientName, FamilyCode = e.FamilyCode, FamilyName = e.FamilyName, ContractNo = e.ContractNo, Booktype = e.Booktype, ClientCountry = e.cClientdomicilecountry, FamilyCountry = e.cFamilydomicilecountry, IsFamilyFormat = false, Segment = e.segmentFii, Exchange = e.Exchange }).ToList() };
                        // Each distinct family code, including a null one, gets its own
                        // family-format lookup.
                        var FamilyClients = result.dtSchedule1Report.Select(e => e.FamilyCode).Distinct().ToList();
                        foreach (var family in FamilyClients)
                        {
                            var FamilyFormats = new MailSending().GetFamilyFormats(currentUser, family);
                            foreach (var FamilyFormat in FamilyFormats)
                            {
                                FormatsFii.Add(FamilyFormat);
                                // Marks every row of that client as a family-format row in all
                                // segments, not only in the format's segment.
                                result.dtSchedule1Report.Where(e => e.CLientCode == FamilyFormat.ClientCode).Select(e => e).ToList().ForEach(e => e.IsFamilyFormat = true);
                                // When the client has no contract in the format's segment, a bare
                                // row is added so the later format join can still produce that
                                // family format. For example, a format for C1 in segment S with no
                                // C1/S contract gives a row C1, S, family F.
                                if (result.dtSchedule1Report.Where(e => e.CLientCode == FamilyFormat.ClientCode && e.Segment == FamilyFormat.Segment).ToList().Count == 0)
                                {
                                    result.dtSchedule1Report.Add(new ClientDetail { CLientCode = FamilyFormat.ClientCode, FormatNo = FamilyFormat.Formats, Segment = FamilyFormat.Segment, FamilyCode = family, IsFamilyFormat = true });
                                    // The matching placeholder Contract is also added to dt, so
                                    // the serialized data file contains it.
                                    dt.Add(new Contract() { ClientCode = FamilyFormat.ClientCode, FamilyCode = family, segmentFii = FamilyFormat.Segment });
                                }
                                // ToList takes a copy first, so the placeholder added above is in
                                // the snapshot and adding to cnctList does not disturb the
                                // enumeration. Rows already added for an earlier family format
                                // are skipped, so members are not repeated per format.
                                foreach (ClientDetail item in result.dtSchedule1Report.Where(e => e.FamilyCode == family && e.CLientCode != FamilyFormat.ClientCode && !cnctList.Any(c => c.CLientCode == e.CLientCode && c.ContractNo == e.ContractNo && c.Segment == e.Segment && c.Booktype == e.Booktype && c.Exchange == e.Exchange)).Select(e => e).ToList())
                                {
                                    // Each copy carries FormatNo "All" and toSend false, and keeps
                                    // the original row's IsSent.
                                    cnctList.Add(new ClientDetail { IsFamilyFormat = false, Booktype = item.Booktype, CLientCode = item.CLientCode, ClientCountry = item.ClientCountry, Clientname = item.Clientname, ContractNo = item.ContractNo, FamilyCode = item.FamilyCode, FamilyName = item.FamilyName, FormatNo = "All", IsSent = item.IsSent, toSend = false, Segment = item.Segment, Exchange = item.Exchange });
                                }
                            }
                        }
                        // Keeps only rows whose client code, format number and segment match a format set
                        // up for the client or family. Rows with no such match are dropped, and a
                        // row matching two entries appears twice.
                        result = new { dtSchedule1Report = result.dtSchedule1Report.Join(FormatsFii, rd => new { ClientCode = rd.CLientCode, Formats = rd.FormatNo, rd.Segment }, fr => new { fr.ClientCode, fr.Formats, fr.Segment }, (rd, fr) => new { result = rd }).Select(e => e.result).ToList() };
                        // Member copies are added after the format join, so they skip format
                        // matching but still go through the status join below.
                        cnctList.ForEach(result.dtSchedule1Report.Add);
                        var EmailResponse = new MailSending().GetFiiStatus(currentUser, rptDate).AsEnumerable();
                        // GroupJoin followed by SelectMany works as an inner join on client code,
                        // segment, book type and exchange. Rows with no status entry are dropped,
                        // and a row with two entries appears twice.
                        result = new
                        {
                            dtSchedule1Report = result.dtSchedule1Report.AsEnumerable().
                              GroupJoin(EmailResponse, cd => new { ClientCode = cd.CLientCode, cd.Segment, cd.Booktype, cd.Exchange }, res => new { res.ClientCode, res.Segment, res.Booktype, res.Exchange }, (cd, em) => new { cd, em })
                              .SelectMany(e => e.em, (cd, em) => new { cd, em })
                              .Select(e => e.cd.cd).ToList()
                        };

                    }
                }
                else
                {
                    // Non-Fii rows keep Segment and Exchange unset and are returned without format
                    // or status matching.
                    result = new
                    {
                        dtSchedule1Report = dt.Select(e => new ClientDetail { CLientCode = e.ClientCode, FormatNo = e.Formats, Clientname = e.ClientName, FamilyCode = e.FamilyCode, FamilyName = e.FamilyName, ContractNo = e.ContractNo, Booktype = e.Booktype, ClientCountry = e.cClientdomicilecountry, FamilyCountry = e.cFamilydomicilecountry, IsFamilyFormat = false }).ToList()
                    };
                }
                // DatPath is assigned only on this success path. The same dt used for the result
                // is what gets serialized.
                DatPath = BLL.Helpers.FileUpoad.UploadFile(Serialization.Server.Serialize(dt), "_Data.txt");
                return result.dtSchedule1Report;
            }
            catch (Exception ex)
            {
                // Only the inner exception is logged, so an exception without one appends an empty
                // string. The original exception is then rethrown.
                File.AppendAllText(String.Format(string.Format(@"{0}\Stored\Jobs.txt", AppDomain.CurrentDomain.BaseDirectory)), "" + ex.InnerException);
                throw;
            }
        }
        /// <summary>
        /// The zip is built entirely by bllPSGLInterface from the current user and the two
        /// arguments, and this method returns whatever getPSGLDetails yields.
        /// </summary>
        [OperationContract]
        public clsZipFile getPSGLInterface(string tcDateCheck, DateTime tdTransactionDate)
        {
            clsZipFile zipFile = null;
            bllPSGLInterface BLLPSGL = new bllPSGLInterface(currentUser);
            zipFile = BLLPSGL.getPSGLDetails(tcDateCheck, tdTransactionDate);
            return zipFile;
        }
    }
}
