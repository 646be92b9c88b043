/*
 * Lists clients with ledger postings for finance confirmations. The private Clients query does the
 * filtering: posting counts, balance up to the end date, and print-mode or e-mail rules chosen by
 * a kind character. The public methods only map their flags onto it. Financedigitalclifilter also
 * writes a report file.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllFinanceDematConfirmation : bllBase
    {
        public bllFinanceDematConfirmation(modUser user) : base(user)
        {
        }

        /// <summary>Accounts with postings up to the end (in the period unless withoutTran 1), no clients only without onlyClients 1; kind 'P' printed, 'E' with an e-mail address.</summary>
        DataTable Clients(string clients, int sort, DateTime from, DateTime to, int onlyClients, int angle, string exchange, int withoutTran, int econfirm, int onlyActive,
            char kind, string main = "", string name = "")
        {
            // Counts postings on or after the start date, but the balance sums every posting up to
            // the end date. Unless :wt is 1, accounts whose last posting is before the start are
            // dropped. Kind P excludes e-mail-mode clients (a null mode counts as P), E requires a
            // non-empty e-mail, and any other kind applies neither rule. Sort 1 or angle 1 orders
            // by name, then code. Only with :oc 1 are ledger codes without a client row dropped.
            return GetDataTable(@"select clientcode, clientname, email, c.branchcode, contractmode, count(nullif(voucherdate >= :sd, false)) as postings, sum(amount) as balance
  from ledger l left join clientmaster c using (firmnumber, clientcode) where firmnumber = :firm and voucherdate <= :ed and (:cs = '' or clientcode = any(string_to_array(:cs, ',')))
 and clientcode ilike :main || '%' and coalesce(clientname, '') ilike '%' || :name || '%' and (:oc <> 1 or clientname is not null) and :ex in ('', l.exchangecode)
 and (:ec <> 1 or contractmode = 'E') and (:act <> 1 or active) and (:kind <> 'P' or coalesce(contractmode, 'P') <> 'E') and (:kind <> 'E' or email <> '')
 group by 1, 2, 3, 4, 5 having :wt = 1 or max(voucherdate) >= :sd order by " + (sort == 1 || angle == 1 ? "2, " : "") + "1",
                Param(":firm", User.FirmNumber), Param(":sd", from.Date), Param(":ed", to.Date), Param(":cs", bllTransactionDeletion.Keys(clients)), Param(":main", main ?? ""), Param(":name", name ?? ""),
                Param(":oc", onlyClients), Param(":ex", exchange ?? ""), Param(":ec", econfirm), Param(":act", onlyActive), Param(":kind", kind.ToString()), Param(":wt", withoutTran));
        }

        public clsZipFile Financedigitalclifilter(string tcClientFilter, int tnSortorder, DateTime tdStartdate, DateTime tdEnddate, int tnOnlyclients, int tnAngleselection, string tcClientnamefilter, string tcDigitalprovider, int tnMergeclientmargin, int tnPrintacctwithouttran, int tnIgnoreinactiveclient, string tcFileLocation = "")
        {
            // Uses the e-mail kind with no exchange filter and no e-confirmation filter, and the
            // name filter as a substring.
            DataTable rows = Clients(tcClientFilter, tnSortorder, tdStartdate, tdEnddate, tnOnlyclients, tnAngleselection, "", tnPrintacctwithouttran, 0, tnIgnoreinactiveclient, 'E', "", tcClientnamefilter);
            // A copy of the rows goes to the report file named from the provider and
            // FinanceConfirm.csv, so the returned table is kept separate.
            WriteReportFile(rows.Copy(), tcFileLocation, SafeFileName(tcDigitalprovider, "Digital") + "FinanceConfirm.csv", "");
            return ToZipFile(rows);
        }

        /// <summary>Per exchange the SEBI registration and compliance officer.</summary>
        public clsZipFile GetFinanceDematConfDetails()
        {
            return ToZipFile(GetDataTable(@"select cexchangecode, csebiregistrationnumber, ccomplianceofficer, ccomplianceemailid, ccompliancecontact from exchangesetup where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getClientPrintInformation(string tcClientFilter, int tnSortOrder, DateTime dtStartDate, DateTime dtEndDate, int tnOnlyClient, int tcAngleSelection, int tnParticularexchange, string tcExchangecode, int tnPrintacctwithouttran, int tnEconfirmFlag, int tnOnlyactiveclients)
        {
            // The exchange filter applies only when tnParticularexchange is 1; otherwise ""
            // matches every exchange.
            return ToZipFile(Clients(tcClientFilter, tnSortOrder, dtStartDate, dtEndDate, tnOnlyClient, tcAngleSelection, tnParticularexchange == 1 ? tcExchangecode : "", tnPrintacctwithouttran,
                tnEconfirmFlag, tnOnlyactiveclients, 'P'));
        }

        public clsZipFile getClientEmailInformation(string tcClientFilter, int tnSortOrder, DateTime dtStartDate, DateTime dtEndDate, int tnOnlyClient, int tcAngleSelection, int tnParticularexchange, string tcExchangecode, int tnPrintacctwithouttran, int tnEconfirmFlag, int tnOnlyactiveclients)
        {
            return ToZipFile(Clients(tcClientFilter, tnSortOrder, dtStartDate, dtEndDate, tnOnlyClient, tcAngleSelection, tnParticularexchange == 1 ? tcExchangecode : "", tnPrintacctwithouttran,
                tnEconfirmFlag, tnOnlyactiveclients, 'E'));
        }

        public clsZipFile getClientFDInformation(string tcClientFilter, int tnSortOrder, DateTime dtStartDate, DateTime dtEndDate, int tnOnlyClient, int tcAngleSelection, int tnParticularExchange, string tcExchangecode, string tcMainString, int tnPrintacctwithouttran, int tnEconfirmFlag, int tnOnlyactiveclients)
        {
            // Kind ' ' applies neither the print nor the e-mail rule, and tcMainString becomes a
            // client-code prefix.
            return ToZipFile(Clients(tcClientFilter, tnSortOrder, dtStartDate, dtEndDate, tnOnlyClient, tcAngleSelection, tnParticularExchange == 1 ? tcExchangecode : "", tnPrintacctwithouttran,
                tnEconfirmFlag, tnOnlyactiveclients, ' ', tcMainString));
        }
    }
}
