/*
 * Gives mutual fund and securities reports for the firm. getregofsec builds a register of
 * securities from cash-segment trades, getdealerrank ranks dealers by brokerage, ipofileexp
 * exports IPO applications and physicalflag sets scrips' physical flag from an upload.
 * getCanclibank and getcanaraexport both write the clients' default bank accounts read by the
 * shared ClientBanks query. The list filters pass through bllTransactionDeletion.Keys, and the
 * query splits its result on commas.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllmutualfundSM : bllBase
    {
        public bllmutualfundSM(modUser user) : base(user)
        {
        }

        /// <summary>The exchanges the scrip is listed on: the scrips sharing its ISIN, with their exchange.</summary>
        public clsZipFile getMFscripexchange(modmutualfundSM vmutualfsm)
        {
            // Joining scripmaster to itself on the ISIN returns the scrip itself as well as every
            // other scrip with the same ISIN.
            return ToZipFile(GetDataTable("select s.scripcode, s.scripname, s.isin, s.exchangecode, e.exchangename from scripmaster m join scripmaster s on s.isin = m.isin " +
                "left join exchangemaster e on e.exchangecode = s.exchangecode where m.scripcode = :scrip order by s.exchangecode", Param(":scrip", vmutualfsm.ScripCode)));
        }

        /// <summary>Per client (by name with tnAngleselection 1) and scrip the opening, bought, sold and closing quantities of the dates; also written to lcuccrecofile.</summary>
        public clsZipFile getregofsec(DateTime tdStartDate, DateTime tdEndDate, string tcStartclientcode, string tcEndclientcode, string tcClientfilter, int tnAngleselection, string tcFirmfilter, string tcoptname, int tnEntireProduct, string tcProductfilter, out string lcuccrecofile)
        {
            // Opening is the quantity before the start date, bought and sold are the positive and
            // negated negative quantities from the start date, and closing is the total to the end
            // date. For example, +100 earlier, then +50 and -30, gives 100, 50, 30 and 120. An
            // empty client list means the code range, where a blank end code sets no upper bound.
            // Rows without movement in the dates and with zero closing are dropped.
            DataTable rows = GetDataTable(@"select t.clientcode, c.clientname, t.scripcode, s.isin, coalesce(sum(quantity) filter (where tradedate < :start), 0) as opening,
 coalesce(sum(quantity) filter (where tradedate >= :start and quantity > 0), 0) as bought, coalesce(-sum(quantity) filter (where tradedate >= :start and quantity < 0), 0) as sold, sum(quantity) as closing
 from trades t join clientmaster c using (firmnumber, clientcode) left join scripmaster s using (scripcode) where t.firmnumber = any(string_to_array(:firms, ',')) and t.segment = 'CM' and tradedate <= :end
 and (:clients = '' and t.clientcode >= :c1 and (:c2 = '' or t.clientcode <= :c2) or t.clientcode = any(string_to_array(:clients, ','))) and (:products = '' or t.productcode = any(string_to_array(:products, ',')))
 group by 1, 2, 3, 4 having sum(quantity) filter (where tradedate >= :start) is not null or sum(quantity) <> 0 order by case when :angle = 1 then c.clientname end, 1, 3",
                Param(":start", tdStartDate.Date), Param(":end", tdEndDate.Date), Param(":firms", string.IsNullOrWhiteSpace(tcFirmfilter) ? User.FirmNumber : bllTransactionDeletion.Keys(tcFirmfilter)),
                Param(":clients", bllTransactionDeletion.Keys(tcClientfilter)), Param(":c1", tcStartclientcode ?? ""), Param(":c2", tcEndclientcode ?? ""),
                Param(":products", tnEntireProduct == 1 ? "" : bllTransactionDeletion.Keys(tcProductfilter)), Param(":angle", tnAngleselection));
            // The file is named after the end date; an empty name is returned when no file was
            // produced.
            lcuccrecofile = WriteReportFile(rows.Copy(), "RegOfSec_" + tdEndDate.ToString("yyyyMMdd") + ".csv", "RegOfSec.csv", null)?.ZipName ?? "";
            return ToZipFile(rows);
        }

        /// <summary>The IPO applications of the dates into IPO_yyyyMMdd.txt; null when none.</summary>
        public clsZipFile ipofileexp(DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable rows = GetDataTable(@"select a.clientcode, c.clientname, c.pan, a.scripcode, s.isin, a.quantity, a.price from ipoapplication a join clientmaster c using (firmnumber, clientcode)
 left join scripmaster s using (scripcode) where a.firmnumber = :firm and a.applieddate between :sd and :ed order by 1, 4", Param(":firm", User.FirmNumber), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date));
            // Written with "|" between fields.
            return rows.Rows.Count == 0 ? null : WriteExportFile("IPO_" + tdEnddate.ToString("yyyyMMdd") + ".txt", rows, "|", false);
        }

        /// <summary>Lines "scrip|Y or N"; returns the scrips set.</summary>
        public clsZipFile physicalflag(string tcFilename, string tcMainFilename)
        {
            // Any second field other than Y, in any case and spacing, sets the flag false. Lines
            // naming no existing scrip update nothing and are absent from the returned rows.
            return ToZipFile(GetDataTable("update scripmaster s set physical = upper(trim(f[2])) = 'Y' from uploadrows(:f) where s.scripcode = trim(f[1]) returning s.scripcode, s.scripname, s.physical",
                Param(":f", FileText(tcFilename))));
        }

        /// <summary>The clients' default bank accounts (all with tnEntireClient 1, else the range or the list) in CanaraClientBank with FileExt.</summary>
        public clsZipFile getCanclibank(string tcOpt, int tnEntireClient, string tcStartclientcode, string tcEndclientcode, string tcClientfilter, string FileExt)
        {
            return WriteReportFile(ClientBanks(tnEntireClient, tcStartclientcode, tcEndclientcode, tcClientfilter), "CanaraClientBank" + FileExt, "CanaraClientBank.csv", null);
        }

        public clsZipFile getcanaraexport(string tcfilename)
        {
            return WriteReportFile(ClientBanks(1, "", "", ""), tcfilename, "CanaraExport.csv", null);
        }

        /// <summary>The dealers (of the branch; blank: all) ranked by the brokerage of their clients' trades of the dates, also in lcFilename.</summary>
        public clsZipFile getdealerrank(dealerranking vparam, out string lcFilename, out clsZipFile tcdealerfile)
        {
            // rank() gives tied dealers the same rank and skips the ranks after them. Turnover is
            // the absolute quantity times the rate, and trades with a blank dealer code are left
            // out.
            DataTable rows = GetDataTable(@"select rank() over (order by sum(brokerage) desc) dealerrank, dealercode, dealername, count(distinct clientcode) clients, sum(abs(quantity) * rate) turnover,
 sum(brokerage) brokerage from trades t join clientmaster c using (firmnumber, clientcode) left join dealermaster d using (firmnumber, dealercode) where firmnumber = :firm and dealercode > ''
 and tradedate between :from and :to and :br in ('', d.branchcode) group by 2, 3 order by 1, 2", Param(":firm", User.FirmNumber), Param(":from", vparam.FromDate.Date), Param(":to", vparam.ToDate.Date),
                Param(":br", vparam.BranchCode ?? ""));
            lcFilename = "DealerRank_" + vparam.ToDate.ToString("yyyyMMdd") + ".csv";
            // The same name serves as both the file name and the report name.
            tcdealerfile = WriteReportFile(rows.Copy(), lcFilename, lcFilename, null);
            return ToZipFile(rows);
        }

        DataTable ClientBanks(int all, string from, string to, string clients)
        {
            // Only default accounts are read. all 1 takes every client; otherwise an empty list
            // selects the code range, with a blank end code setting no upper bound, and a
            // non-empty list selects just its clients.
            return GetDataTable(@"select c.clientcode, c.clientname, c.pan, b.bankcode, m.bankname, b.accountno, b.ifsccode from clientmaster c join clientbankaccount b using (firmnumber, clientcode)
 left join bankmaster m on m.firmnumber = c.firmnumber and m.bankcode = b.bankcode where c.firmnumber = :firm and b.isdefault and (:all = 1 or :clients = '' and c.clientcode >= :c1 and (:c2 = '' or c.clientcode <= :c2)
 or c.clientcode = any(string_to_array(:clients, ','))) order by 1", Param(":firm", User.FirmNumber), Param(":all", all), Param(":c1", from ?? ""), Param(":c2", to ?? ""),
                Param(":clients", bllTransactionDeletion.Keys(clients)));
        }
}
}
