using System;
using Model;

namespace BLL
{
    public class bllSpanPenaltyJV : bllBase
    {
        public bllSpanPenaltyJV(modUser user) : base(user)
        {
        }

        /// <summary>The settlements of the exchange, book type and number (''/0 all); with tnAngleselection 1 those whose period holds the date.</summary>
        public clsZipFile getSettlementMaster(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate)
        {
            return ToZipFile(SettlementRows(User?.FirmNumber, tcExchangecode, tcBooktypecode, tnSettlement, tnAngleselection == 1 ? tdTransactiondate : DateTime.MinValue, tdTransactiondate));
        }

        /// <summary>The span penalties not journaled yet.</summary>
        public clsZipFile GetSpanPenaltyMasters()
        {
            return ToZipFile(GetDataTable("select exchangecode, booktypecode, settlementno, clientcode, amount from spanpenalty where firmnumber = :firm and voucherno is null order by 1, 2, 3, 4",
                Param(":firm", User?.FirmNumber)));
        }

        /// <summary>A JV at dtTransDate, narrated strOptionName, of the settlement's pending penalties (of ClientCode; '' all) against AccountCode; the rows posted.</summary>
        public clsZipFile UpdateSpanPenalty(SpanPenaltyJVRequestSC objSpanPenaltyJVRequest, DateTime dtTransDate, string strOptionName)
        {
            SpanPenaltyJVRequestSC r = objSpanPenaltyJVRequest;
            return ToZipFile(GetDataTable(@"with p as (update spanpenalty set voucherno = 'SP' || (select coalesce(max(entryid), 0) + 1 from ledger) where firmnumber = :firm
 and exchangecode = :ex and booktypecode = :bt and settlementno = :st and voucherno is null and :cl in ('', clientcode) returning clientcode, amount, voucherno)
insert into ledger (firmnumber, financialyear, voucherno, vouchertype, voucherdate, clientcode, exchangecode, booktypecode, settlementno, amount, narration)
select :firm, :year, voucherno, 'JV', :vd, clientcode, :ex, :bt, :st, amount, :nar from p
union all select :firm, :year, min(voucherno), 'JV', :vd, :acc, :ex, :bt, :st, -sum(amount), :nar from p having count(*) > 0 returning voucherno, clientcode, amount",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear), Param(":ex", r.ExchangeCode), Param(":bt", r.BookTypeCode), Param(":st", r.SettlementNo),
                Param(":cl", r.ClientCode ?? ""), Param(":vd", dtTransDate.Date), Param(":acc", r.AccountCode), Param(":nar", strOptionName ?? "")));
        }

        /// <summary>The accounts of group type AccountType (A, L, I, E; '' all) whose code or name starts with SearchString.</summary>
        public clsZipFile getAccountDetails(AccountDetailsReqParams objAccountDetailsReq, string AccountType)
        {
            return ToZipFile(GetDataTable(@"select s.accountcode, s.accountname, s.groupcode from setupaccounts s left join accountgroup g on g.firmnumber = s.firmnumber and g.groupcode = s.groupcode
 where s.firmnumber = :firm and :typ in ('', g.grouptype) and (s.accountcode ilike :q || '%' or s.accountname ilike :q || '%') order by 1",
                Param(":firm", User?.FirmNumber), Param(":typ", AccountType ?? ""), Param(":q", objAccountDetailsReq.SearchString ?? "")));
        }
    }
}
