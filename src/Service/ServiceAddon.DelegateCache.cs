/*
 * Converts and tests contract, monthly transaction, FII format, data row, client detail and email
 * log values through small instance methods of the nested DelegateCache, many of which return
 * their argument unchanged or return one field, sometimes trimmed. The ClientDetail builders form
 * a chain: a contract becomes a detail, and then a format number is attached. Client code,
 * segment, contract number and format number are packed in one four-part type for both details and
 * email logs. A detail paired with its logs is then rebuilt with a sent flag taken from the log.
 * The holder classes at the end link an export context to a row, its table and a settlement
 * through a chain of references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Linq.Expressions;
using App.Packaging;
using FenraTo.Web.Controllers;

namespace FenraTo.Web.Service
{
    public partial class ServiceAddon
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Copies code, name and both domicile countries into a new detail with toSend cleared;
            /// family, segment and contract fields stay at their defaults.
            /// </summary>
            internal Model.ClientDetail ToClientDetailFromContract(Model.Contract contract)
            {
                return new Model.ClientDetail
                {
                    CLientCode = contract.ClientCode,
                    Clientname = contract.ClientName,
                    toSend = false,
                    FamilyCountry = contract.cFamilydomicilecountry,
                    ClientCountry = contract.cClientdomicilecountry
                };
            }

            /// <summary>
            /// Returns the same contract it is given, untouched; the other As... methods below work
            /// the same way for their own types.
            /// </summary>
            internal Model.Contract AsContractForClient(Model.Contract contract) => contract;

            internal Model.Contract AsContractForFamily(Model.Contract contract) => contract;

            internal Model.Contract AsContractForSettlement(Model.Contract contract) => contract;

            internal Model.Contract AsContractForConfirmation(Model.Contract contract) => contract;

            internal Model.Contract AsContractForExport(Model.Contract contract) => contract;

            /// <summary>
            /// True when the two domicile countries differ, and also when they match and both equal
            /// the string read from the table; false only when they match on any other value.
            /// Example: client "A" and family "B" gives true from the last line, while "A" and "A"
            /// gives false unless "A" is the table string.
            /// </summary>
            internal bool IsCrossBorderClient(Model.Contract contract)
            {
                if (contract.cClientdomicilecountry == contract.cFamilydomicilecountry
                    && contract.cClientdomicilecountry == StringTable.ReadString(14875))
                    return true;
                return contract.cClientdomicilecountry != contract.cFamilydomicilecountry;
            }

            internal Model.Contract AsContractForMatch(Model.Contract contract) => contract;

            /// <summary>
            /// Same test as IsCrossBorderClient, except that the country accepted on a match comes
            /// from a different table entry, so the two methods can disagree only for contracts
            /// whose countries match.
            /// </summary>
            internal bool IsCrossBorderFamily(Model.Contract contract)
            {
                if (contract.cClientdomicilecountry == contract.cFamilydomicilecountry
                    && contract.cClientdomicilecountry == StringTable.ReadString(14791))
                    return true;
                return contract.cClientdomicilecountry != contract.cFamilydomicilecountry;
            }

            internal string GetTransactionClientCode(Model.MonthlyTransectionDetail detail) => detail.ClientCode;

            internal Model.MonthlyTransectionDetail AsTransactionDetail(Model.MonthlyTransectionDetail detail) => detail;

            /// <summary>
            /// Field&lt;string&gt; yields null when the cell holds DBNull, and a column name that
            /// the row's table lacks makes the call throw.
            /// </summary>
            internal string ReadRowFieldFirst(DataRow row) => row.Field<string>(StringTable.ReadString(57503));

            internal string ReadRowFieldSecond(DataRow row) => row.Field<string>(StringTable.ReadString(32758));

            /// <summary>
            /// A null text makes Trim throw a NullReferenceException, as does each Trim call on a
            /// contract field below.
            /// </summary>
            internal string TrimText(string text) => text.Trim();

            internal string AsText(string text) => text;

            internal DataRow AsDataRowA(DataRow row) => row;

            internal DataRow AsDataRowB(DataRow row) => row;

            internal DataRow AsDataRowC(DataRow row) => row;

            internal DataRow AsDataRowD(DataRow row) => row;

            internal Model.MonthlyTransectionDetail AsTransactionDetailAlt(Model.MonthlyTransectionDetail detail) => detail;

            /// <summary>
            /// Builds a detail from a transaction with only code, name and a cleared toSend; no
            /// country, family or segment is set.
            /// </summary>
            internal Model.ClientDetail ToClientDetailFromTransaction(Model.MonthlyTransectionDetail detail)
            {
                return new Model.ClientDetail
                {
                    CLientCode = detail.ClientCode,
                    Clientname = detail.ClientName,
                    toSend = false
                };
            }

            internal Model.Contract AsContractForCancel(Model.Contract contract) => contract;

            /// <summary>
            /// Plain ordinal string equality against the table string, so a difference in case or
            /// surrounding spaces in Formats makes it false.
            /// </summary>
            internal bool HasFormatCode(Model.FiiFormats format) => format.Formats == StringTable.ReadString(5950);

            internal string GetFormatClientCode(Model.FiiFormats format) => format.ClientCode;

            internal Model.Contract AsContractForReport(Model.Contract contract) => contract;

            internal string GetContractClientCode(Model.Contract contract) => contract.ClientCode;

            internal Model.Contract AsContractForAudit(Model.Contract contract) => contract;

            /// <summary>
            /// Exchange is trimmed here and in the other trimmed getters, while GetContractNo and
            /// GetFamilyCode return their fields as stored.
            /// </summary>
            internal string GetContractExchange(Model.Contract contract) => contract.Exchange.Trim();

            internal string GetFormatsText(Model.FiiFormats format) => format.Formats;

            internal string GetContractNoTrimmed(Model.Contract contract) => contract.ContractNo.Trim();

            internal string GetContractExchangeTrimmed(Model.Contract contract) => contract.Exchange.Trim();

            internal string AsTextB(string text) => text;

            internal string AsTextC(string text) => text;

            internal string AsTextD(string text) => text;

            internal string AsTextE(string text) => text;

            internal string AsTextF(string text) => text;

            internal Model.Contract AsFiiContract(Model.Contract contract) => contract;

            /// <summary>
            /// Only a value of exactly zero counts as unconfirmed; ToClientDetailFull maps the same
            /// field to IsSent, which gives the opposite answer.
            /// </summary>
            internal bool IsUnconfirmed(Model.Contract contract) => contract.COnfirmation == 0;

            /// <summary>
            /// Returned as stored, so a null family code is passed on rather than throwing.
            /// </summary>
            internal string GetFamilyCode(Model.Contract contract) => contract.FamilyCode;

            internal Model.Contract AsFiiContractB(Model.Contract contract) => contract;

            internal string GetContractNo(Model.Contract contract) => contract.ContractNo;

            /// <summary>
            /// Packs client code first and family code second, both as stored, without trimming.
            /// </summary>
            internal ClientFamilyPair2<string, string> CreateClientFamilyPair(Model.Contract contract)
            {
                return new ClientFamilyPair2<string, string>(contract.ClientCode, contract.FamilyCode);
            }

            internal Model.Contract AsContractForPair(Model.Contract contract) => contract;

            /// <summary>
            /// Gives the same value as GetContractExchange, GetExchangeTrimmedB and
            /// GetExchangeTrimmedC.
            /// </summary>
            internal string GetExchangeTrimmed(Model.Contract contract) => contract.Exchange.Trim();

            internal string GetFormats(Model.FiiFormats format) => format.Formats;

            internal string GetContractNoTrimmedB(Model.Contract contract) => contract.ContractNo.Trim();

            internal string GetExchangeTrimmedB(Model.Contract contract) => contract.Exchange.Trim();

            internal string GetContractNoTrimmedC(Model.Contract contract) => contract.ContractNo.Trim();

            internal string GetClientCodeTrimmed(Model.Contract contract) => contract.ClientCode.Trim();

            internal string GetClientCodeTrimmedB(Model.Contract contract) => contract.ClientCode.Trim();

            internal string GetExchangeTrimmedC(Model.Contract contract) => contract.Exchange.Trim();

            internal string GetClientCodeTrimmedC(Model.Contract contract) => contract.ClientCode.Trim();

            internal string GetClientCodeTrimmedD(Model.Contract contract) => contract.ClientCode.Trim();

            internal string AsTextG(string text) => text;

            internal string AsTextH(string text) => text;

            internal string AsTextI(string text) => text;

            internal string AsTextJ(string text) => text;

            internal string AsTextK(string text) => text;

            internal Model.Contract AsFiiContractC(Model.Contract contract) => contract;

            internal bool IsUnconfirmedB(Model.Contract contract) => contract.COnfirmation == 0;

            internal string GetSegmentFii(Model.Contract contract) => contract.segmentFii;

            internal Model.Contract AsFiiContractD(Model.Contract contract) => contract;

            /// <summary>
            /// True for any contract number other than the table string, null included.
            /// </summary>
            internal bool HasContractNo(Model.Contract contract) => contract.ContractNo != StringTable.ReadString(1286);

            /// <summary>
            /// Fills only code, segment and family code; name, contract number and toSend are left
            /// at their defaults.
            /// </summary>
            internal Model.ClientDetail ToClientDetailSegment(Model.Contract contract)
            {
                return new Model.ClientDetail
                {
                    CLientCode = contract.ClientCode,
                    Segment = contract.segmentFii,
                    FamilyCode = contract.FamilyCode
                };
            }

            /// <summary>
            /// Convert.ToBoolean turns a zero COnfirmation into false and any other value into
            /// true, so IsSent is the inverse of IsUnconfirmed for the same contract, while toSend
            /// is always cleared.
            /// </summary>
            internal Model.ClientDetail ToClientDetailFull(Model.Contract contract)
            {
                return new Model.ClientDetail
                {
                    CLientCode = contract.ClientCode,
                    Clientname = contract.ClientName,
                    toSend = false,
                    FamilyCode = contract.FamilyCode,
                    FamilyName = contract.FamilyName,
                    Segment = contract.segmentFii,
                    ContractNo = contract.ContractNo,
                    Booktype = contract.GroupCode,
                    IsSent = Convert.ToBoolean(contract.COnfirmation),
                    Exchange = contract.Exchange
                };
            }

            internal string GetClientDetailFamilyCode(Model.ClientDetail client) => client.FamilyCode;

            internal Model.ClientDetail AsClientDetail(Model.ClientDetail client) => client;

            /// <summary>
            /// Unlike the builders, this changes the detail passed in rather than returning a new
            /// one.
            /// </summary>
            internal void MarkFamilyFormat(Model.ClientDetail client) => client.IsFamilyFormat = true;

            internal Model.ClientDetail AsClientDetailB(Model.ClientDetail client) => client;

            /// <summary>
            /// Takes client code then segment, as stored; CreateFiiSegmentPair builds the same
            /// shape from a format, so details and formats carry these two values in the same
            /// order.
            /// </summary>
            internal ClientSegmentPair<string, string> CreateClientSegmentPair(Model.ClientDetail client)
            {
                return new ClientSegmentPair<string, string>(client.CLientCode, client.Segment);
            }

            internal ClientSegmentPair<string, string> CreateFiiSegmentPair(Model.FiiFormats format)
            {
                return new ClientSegmentPair<string, string>(format.ClientCode, format.Segment);
            }

            /// <summary>
            /// Returns a fresh detail and leaves the input unchanged; toSend is cleared, while
            /// IsSent, IsFamilyFormat and Exchange are carried over.
            /// </summary>
            internal Model.ClientDetail BuildClientDetailWithFormat(Model.ClientDetail client, Model.FiiFormats format)
            {
                Model.ClientDetail result = new Model.ClientDetail
                {
                    CLientCode = client.CLientCode,
                    Clientname = client.Clientname,
                    toSend = false,
                    FamilyCode = client.FamilyCode,
                    FamilyName = client.FamilyName,
                    Segment = client.Segment,
                    ContractNo = client.ContractNo,
                    Booktype = client.Booktype
                };
                // When no format is given, the number becomes an empty string rather than null, so
                // FormatNo is null from this path only if Formats itself is null.
                result.FormatNo = format == null ? string.Empty : format.Formats;
                result.IsSent = client.IsSent;
                result.IsFamilyFormat = client.IsFamilyFormat;
                result.Exchange = client.Exchange;
                return result;
            }

            internal ClientContractFormat<string, string, string, string> CreateClientFormatKey(Model.ClientDetail client)
            {
                // Values are taken as stored, in the order client code, segment, contract number,
                // format number, the same order CreateEmailLogKey uses.
                return new ClientContractFormat<string, string, string, string>(client.CLientCode, client.Segment, client.ContractNo, client.FormatNo);
            }

            /// <summary>
            /// Each of the first three log fields is trimmed when present and kept null when
            /// absent, so " C1 " becomes "C1"; FormatNo is passed untouched.
            /// </summary>
            internal ClientContractFormat<string, string, string, string> CreateEmailLogKey(Model.EmailLog log)
            {
                return new ClientContractFormat<string, string, string, string>(
                    log.ClientCode != null ? log.ClientCode.Trim() : null,
                    log.Segment != null ? log.Segment.Trim() : null,
                    log.ContractNo != null ? log.ContractNo.Trim() : null,
                    log.FormatNo);
            }

            /// <summary>
            /// Bundles one detail with its sequence of logs, which may be empty; GetLogsOrDefault
            /// and BuildClientDetailFromLog read the pair back.
            /// </summary>
            internal ItemLeftsPair<Model.ClientDetail, IEnumerable<Model.EmailLog>> CreateClientLogPair(Model.ClientDetail client, IEnumerable<Model.EmailLog> logs)
            {
                return new ItemLeftsPair<Model.ClientDetail, IEnumerable<Model.EmailLog>>(client, logs);
            }

            internal IEnumerable<Model.EmailLog> GetLogsOrDefault(ItemLeftsPair<Model.ClientDetail, IEnumerable<Model.EmailLog>> pair)
            {
                // An empty log sequence yields a single new EmailLog instead, so the caller still
                // gets one log to build from; a null sequence makes DefaultIfEmpty throw.
                return pair.lefts.DefaultIfEmpty(new Model.EmailLog());
            }

            internal Model.ClientDetail BuildClientDetailFromLog(ItemLeftsPair<Model.ClientDetail, IEnumerable<Model.EmailLog>> pair, Model.EmailLog log)
            {
                // Copies every field, FormatNo included, from the paired detail, so only IsSent
                // depends on the log.
                Model.ClientDetail result = new Model.ClientDetail
                {
                    CLientCode = pair.Item1.CLientCode,
                    Clientname = pair.Item1.Clientname,
                    toSend = false,
                    FamilyCode = pair.Item1.FamilyCode,
                    FamilyName = pair.Item1.FamilyName,
                    Segment = pair.Item1.Segment,
                    ContractNo = pair.Item1.ContractNo,
                    Booktype = pair.Item1.Booktype,
                    FormatNo = pair.Item1.FormatNo
                };
                // A log whose client code is null, empty or whitespace, as a placeholder with an
                // unset ClientCode would be, marks the detail not sent; any other code marks it
                // sent.
                result.IsSent = !string.IsNullOrWhiteSpace(log.ClientCode);
                result.IsFamilyFormat = pair.Item1.IsFamilyFormat;
                result.Exchange = pair.Item1.Exchange;
                return result;
            }

            /// <summary>
            /// Sets the same fields as ToClientDetailFull except IsSent, which stays at its default
            /// instead of following COnfirmation.
            /// </summary>
            internal Model.ClientDetail ToClientDetailFromContractB(Model.Contract contract)
            {
                return new Model.ClientDetail
                {
                    CLientCode = contract.ClientCode,
                    Clientname = contract.ClientName,
                    toSend = false,
                    FamilyCode = contract.FamilyCode,
                    FamilyName = contract.FamilyName,
                    Segment = contract.segmentFii,
                    ContractNo = contract.ContractNo,
                    Booktype = contract.GroupCode,
                    Exchange = contract.Exchange
                };
            }
        }

        /// <summary>
        /// Innermost holder in the chain ExportContext to ClientRecord to FirmSettlement to
        /// SettlementEntry; none of these classes has a constructor, so each field starts null
        /// until assigned.
        /// </summary>
        private sealed class SettlementEntry
        {
            public Model.SettementDetails Settlement;
        }

        /// <summary>
        /// Pairs a data table with the holder of its settlement.
        /// </summary>
        private sealed class FirmSettlement
        {
            public DataTable Table;
            public SettlementEntry SettlementHolder;
        }

        /// <summary>
        /// Pairs one row with the holder of its table.
        /// </summary>
        private sealed class ClientRecord
        {
            public DataRow Row;
            public FirmSettlement TableHolder;
        }

        private sealed partial class ExportContext
        {
            /// <summary>
            /// Fields are public and start null, and nothing here creates the encoding or the list.
            /// </summary>
            public UTF8Encoding Utf8;
            public ArrayList CollectedValues;
            /// <summary>
            /// Entry point to the row, table and settlement chain described above.
            /// </summary>
            public ClientRecord RowContext;
        }
    }
}
