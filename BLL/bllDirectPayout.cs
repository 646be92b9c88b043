/*
 * Turns an exchange payout file into demat out rows and writes related CSV exports. The query in
 * FileRows splits the uploaded text into fields. The preview and account lookups join those fields
 * to clients and default demat accounts without saving, and SaveDirectpayout inserts the lines.
 * The exports read dematinout and ctclterminal back by firm and exchange.
 */
using Model;

namespace BLL
{
    /// <summary>Direct payout: the exchange's file of lines exchange|settlement|client|scrip|quantity, booked as demat out rows (source DIRECT).</summary>
    public class bllDirectPayout : bllBase
    {
        /// <summary>
        /// Fields are numbered from 1. A line holding non-numeric text in the settlement or
        /// quantity field makes its cast fail, and with it the whole statement; results are sorted
        /// by n.
        /// </summary>
        const string FileRows = @"select f[1] exchangecode, CAST(f[2] AS integer) settlementno, f[3] clientcode, f[4] scripcode, CAST(f[5] AS numeric) quantity, n
 from uploadrows(:f) u";

        public bllDirectPayout(modUser user) : base(user)
        {
        }

        public clsZipFile getBranchCode()
        {
            return ToZipFile(GetDataTable("select branchcode, branchname from branchmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        public clsZipFile getDirectPayoutddetails(string fileName)
        {
            // The left join keeps lines whose client is unknown, with blank name and branch, so
            // they show up before saving.
            return ToZipFile(GetDataTable("select r.exchangecode, r.settlementno, r.clientcode, c.clientname, c.branchcode, r.scripcode, r.quantity from (" + FileRows +
                ") r left join clientmaster c on c.firmnumber = :firm and c.clientcode = r.clientcode order by r.n",
                Param(":f", FileText(fileName)), Param(":firm", User.FirmNumber)));
        }

        /// <summary>The demat account (the client's default) each line of the file is paid out to.</summary>
        public clsZipFile getAutobenformula(string fileName)
        {
            // A client with no default account gets null DP and beneficiary ids; one with more
            // than one default account appears once per account.
            return ToZipFile(GetDataTable("select r.clientcode, r.scripcode, r.quantity, a.dpid, a.beneficiaryid from (" + FileRows +
                ") r left join clientdpaccount a on a.firmnumber = :firm and a.clientcode = r.clientcode and a.isdefault order by r.n",
                Param(":f", FileText(fileName)), Param(":firm", User.FirmNumber)));
        }

        /// <summary>Books the lines of the firm's clients, dated today, to their default demat account.</summary>
        public string SaveDirectpayout(string fileName)
        {
            // The inner join drops lines whose client is not the firm's, while the left join still
            // books a line, with null ids, when there is no default account. For example, three
            // lines of which one has an unknown client give "2 direct payout rows saved".
            int rows = ExecuteNonQuery(@"insert into dematinout (firmnumber, kind, exchangecode, settlementno, transdate, clientcode, scripcode, trantype, quantity, dpid, beneficiaryid, source)
 select :firm, 'D', r.exchangecode, r.settlementno, current_date, r.clientcode, r.scripcode, 'O', r.quantity, a.dpid, a.beneficiaryid, 'DIRECT' from (" + FileRows + @") r
 join clientmaster c on c.firmnumber = :firm and c.clientcode = r.clientcode left join clientdpaccount a on a.firmnumber = :firm and a.clientcode = r.clientcode and a.isdefault",
                Param(":f", FileText(fileName)), Param(":firm", User.FirmNumber));
            return rows + " direct payout rows saved";
        }

        public clsZipFile ExportDirectpayout(modDirectPayoutparam param)
        {
            return WriteReportFile(GetDataTable(@"select clientcode, scripcode, quantity, dpid, beneficiaryid from dematinout
 where firmnumber = :firm and source = 'DIRECT' and exchangecode = :ex and settlementno = :st order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":ex", param.ExchangeCode ?? ""), Param(":st", param.SettlementNo)), param.FileName, "directpayout.csv", null);
        }

        /// <summary>Each client's demat balance per scrip on the exchange (in less out) up to the date.</summary>
        public clsZipFile ExportNotionalDemat(modDirectPayoutparam param)
        {
            return WriteReportFile(GetDataTable(@"select clientcode, scripcode, sum(case trantype when 'I' then quantity else -quantity end) quantity from dematinout
 where firmnumber = :firm and exchangecode = :ex and transdate <= :d group by 1, 2 having sum(case trantype when 'I' then quantity else -quantity end) <> 0 order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":ex", param.ExchangeCode ?? ""), Param(":d", param.AsOnDate.Date)), param.FileName, "notionaldemat.csv", null);
        }

        /// <summary>The exchange's CTCL terminals with the operation code on each line; with tnchkSuccessflag 1 only those the exchange gave an id.</summary>
        public clsZipFile CtclExport(string tcExchange, string tcOperation, int tnchkSuccessflag)
        {
            // With :ok 0 every terminal of the exchange is listed, while any other flag keeps only
            // terminals with a terminal id; the operation code is repeated on each line.
            return WriteReportFile(GetDataTable(@"select :op operation, terminal, terminalid, clientcode, dealercode from ctclterminal
 where firmnumber = :firm and exchangecode = :ex and (:ok = 0 or terminalid is not null) order by terminal",
                Param(":op", tcOperation ?? ""), Param(":firm", User.FirmNumber), Param(":ex", tcExchange ?? ""), Param(":ok", tnchkSuccessflag)), "ctcl_" + tcExchange + ".csv", "ctcl.csv", null);
        }
    }
}
