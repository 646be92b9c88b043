using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Bills a settlement: each client's bill (ledger vouchertype 'BL') is the value of its trades with their brokerage and charges.</summary>
    public class bllBillDataGeneration : bllBase
    {
        public bllBillDataGeneration(modUser user) : base(user)
        {
        }

        const string OfSettlement = " firmnumber = :firm and exchangecode = :exch and booktypecode = :book and settlementno = :sett";

        OracleParameter[] Keys(BillDataGenerationEntity e, params OracleParameter[] more)
        {
            var binds = new List<OracleParameter> { Param(":firm", User.FirmNumber), Param(":exch", e.ExchangeCode ?? ""), Param(":book", e.BookTypeCode ?? ""), Param(":sett", e.Settlement) };
            binds.AddRange(more);
            return binds.ToArray();
        }

        public clsZipFile CreateXMLfile(byte[] objByte)
        {
            string name = Guid.NewGuid().ToString("N") + ".xml";
            File.WriteAllBytes(getDownloadPath(name), objByte);
            return new clsZipFile { ZipName = name };
        }

        /// <summary>Sets each trade's brokerage from the client's normal rate (at least its minimum); with tlPost, replaces the settlement's bills in ledger,
        /// dated the bill date (else the settlement's end).</summary>
        public string ExecuteProcedures(BillDataGenerationEntity objBillDataGenerationEntity, bool tlPost)
        {
            BillDataGenerationEntity e = objBillDataGenerationEntity;
            string refused = new bllValidateBillDataGeneration(User).Check(e);
            if (refused != null)
                return refused;
            int trades = ExecuteNonQuery("update trades t set brokerage = greatest(round(abs(t.quantity) * t.rate * r.brokerage / 100, 4), coalesce(r.minbrokerage, 0)) from clientmaster c, brokeragerate r " +
                "where c.firmnumber = t.firmnumber and c.clientcode = t.clientcode and r.firmnumber = t.firmnumber and r.kind = 'N' and r.slot = 1 and r.exchangecode = t.exchangecode " +
                "and r.code = c.brokeragecode and t." + OfSettlement.Trim().Replace(" and ", " and t."), Keys(e));
            string name = bllValidateBillDataGeneration.Name(e);
            if (!tlPost)
                return name + ": brokerage of " + trades + " trade(s) set";
            ExecuteNonQuery("delete from ledger where vouchertype = 'BL' and" + OfSettlement, Keys(e));
            int bills = ExecuteNonQuery("insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, exchangecode, booktypecode, settlementno, amount, narration, enteredby) " +
                "select :firm, :year, 'BL' || :exch || :book || :sett, 'BL', coalesce(:bdate::date, (select enddate from settlementmaster where" + OfSettlement + ")), clientcode, :exch, :book, :sett, " +
                "sum(quantity * rate + brokerage + servicetax + trxcharges + sebifees + stampduty), 'Bill of ' || :exch || ' ' || :book || ' ' || :sett, :usr from trades where" + OfSettlement +
                " group by clientcode", Keys(e, Param(":year", User.FinancialYear ?? ""), Param(":usr", User.UserName), Param(":bdate", e.BillDate.Year > 1 ? (object)e.BillDate.Date : DBNull.Value)));
            return name + " billed: " + bills + " bill(s) posted";
        }

        /// <summary>Numbers the contracts of each settlement of the list: one number a client, after the firm's highest, for trades without one.</summary>
        public void Execute_ContractNumber(List<BillDataGenerationEntity> objBillDataGenerationEntity)
        {
            foreach (BillDataGenerationEntity e in objBillDataGenerationEntity)
                ExecuteNonQuery("update trades t set contractno = n.no from (select clientcode, (select coalesce(max(contractno), 0) from trades where firmnumber = :firm) + dense_rank() over (order by clientcode) no " +
                    "from trades where contractno is null and" + OfSettlement + " group by clientcode) n where t.clientcode = n.clientcode and t.contractno is null and t." +
                    OfSettlement.Trim().Replace(" and ", " and t."), Keys(e));
        }

        /// <summary>The bill series (voucherseries of type 'BL') whose prefix (bank code with angle selection 1) starts with main and holds sub.</summary>
        public clsZipFile getBillPrefix(string _MainFilter, string _SubFilter, int _AngleSelection)
        {
            string column = _AngleSelection == 1 ? "bankcode" : "prefix";
            return ToZipFile(GetDataTable("select prefix, bankcode, startno, endno from voucherseries where firmnumber = :firm and vouchertype = 'BL' and " + column + " ilike :main || '%' and " +
                column + " ilike '%' || :sub || '%' order by 1", Param(":firm", User.FirmNumber), Param(":main", _MainFilter ?? ""), Param(":sub", _SubFilter ?? "")));
        }

        public clsZipFile getClientInfo(string _Filter, int _AngleSelection)
        {
            return ToZipFile(ClientPickList(_AngleSelection, _Filter, ""));
        }

        /// <summary>The journal postings of the comma-separated clients (blank: all).</summary>
        public clsZipFile getJVDetails(string _FilterCriteria)
        {
            return ToZipFile(GetDataTable("select voucherno, voucherdate, clientcode, amount, narration from ledger where firmnumber = :firm and vouchertype = 'JV' " +
                "and (:clients = '' or clientcode = any(string_to_array(:clients, ','))) order by voucherdate, voucherno, entryid", Param(":firm", User.FirmNumber), Param(":clients", _FilterCriteria ?? "")));
        }

        /// <summary>The firm's saved bill options, one row an exchange and group.</summary>
        public clsZipFile getSavedSettlements()
        {
            return ToZipFile(GetList<BillDataGenerationEntity>("select * from billoption where firmnumber = :firm order by exchangename, groupcode", Param(":firm", User.FirmNumber)));
        }

        /// <summary>The settlements of the exchange and book type (blank: all; settlement 0: all) starting by the date, with their trades and whether billed;
        /// latest first with angle selection 1.</summary>
        DataTable Settlements(string exch, string book, int sett, DateTime upTo, int angle)
        {
            return GetDataTable("select s.exchangecode, s.booktypecode, s.settlementno, s.startdate, s.enddate, s.locked, (select count(*) from trades t where t.firmnumber = s.firmnumber " +
                "and t.exchangecode = s.exchangecode and t.booktypecode = s.booktypecode and t.settlementno = s.settlementno) trades, exists (select 1 from ledger l where l.firmnumber = s.firmnumber " +
                "and l.vouchertype = 'BL' and l.exchangecode = s.exchangecode and l.booktypecode = s.booktypecode and l.settlementno = s.settlementno) billed from settlementmaster s " +
                "where s.firmnumber = :firm and :exch in ('', s.exchangecode) and :book in ('', s.booktypecode) and :sett in (0, s.settlementno) and s.startdate <= :upto " +
                "order by case when :angle = 1 then s.startdate end desc, 1, 2, 3", Param(":firm", User.FirmNumber), Param(":exch", exch ?? ""), Param(":book", book ?? ""),
                Param(":sett", sett), Param(":upto", upTo.Date), Param(":angle", angle));
        }

        /// <summary>The settlements of the exchange lcSeriesTag names (blank: all) to choose from.</summary>
        public clsZipFile getSelectionDetails(string lcSeriesTag, out string[] RoleButton)
        {
            new bllLDClassLibrary(User).CommonRolesDetails("Bill Data Generation", "Bill Data Generation", "Bill Data Generation", out RoleButton);
            return ToZipFile(Settlements(lcSeriesTag, "", 0, DateTime.MaxValue, 0));
        }

        /// <summary>nCommodity is 1 for a commodity exchange (segment COM). Angle selection 9: the settlements running on the date as bills of that date (group: book type),
        /// with their saved common-contract and global-bill options.</summary>
        public clsZipFile getSettlementMaster(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, out int nCommodity)
        {
            nCommodity = Convert.ToInt32(ExecuteScalar("select count(*) from exchangemaster where exchangecode = :exch and segment = 'COM'", Param(":exch", tcExchangecode ?? "")));
            if (tnAngleselection == 9)
                return ToZipFile(GetList<BillDataGenerationEntity>("select s.exchangecode, s.exchangecode exchangename, s.booktypecode, s.booktypecode groupcode, s.settlementno settlement, :d billdate, " +
                    "o.gencomcontno, o.processglobalbilldone from settlementmaster s left join billoption o on o.firmnumber = s.firmnumber and o.exchangename = s.exchangecode and o.groupcode = s.booktypecode " +
                    "where s.firmnumber = :firm and :d between s.startdate and s.enddate and :exch in ('', s.exchangecode) and :book in ('', s.booktypecode) and :sett in (0, s.settlementno) order by 1, 3, 5",
                    Param(":firm", User.FirmNumber), Param(":d", tdTransactiondate.Date), Param(":exch", tcExchangecode ?? ""), Param(":book", tcBooktypecode ?? ""), Param(":sett", tnSettlement)));
            return ToZipFile(Settlements(tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, tnAngleselection));
        }
    }
}
