using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace BLL
{
    public class bllValidateBillDataGeneration : bllBase
    {
        public bllValidateBillDataGeneration(modUser user) : base(user)
        {
        }

        /// <summary>Why the settlement may not be billed (not found, locked, no trades); null when it may.</summary>
        internal string Check(BillDataGenerationEntity e)
        {
            var found = GetDataTable("select s.locked, (select count(*) from trades t where t.firmnumber = s.firmnumber and t.exchangecode = s.exchangecode and t.booktypecode = s.booktypecode " +
                "and t.settlementno = s.settlementno) trades from settlementmaster s where s.firmnumber = :firm and s.exchangecode = :exch and s.booktypecode = :book and s.settlementno = :sett",
                Param(":firm", User.FirmNumber), Param(":exch", e.ExchangeCode ?? ""), Param(":book", e.BookTypeCode ?? ""), Param(":sett", e.Settlement)).Rows;
            string name = Name(e);
            return found.Count == 0 ? name + " not found" : (bool)found[0]["locked"] ? name + " is locked" : Convert.ToInt64(found[0]["trades"]) == 0 ? name + " has no trades" : null;
        }

        internal static string Name(BillDataGenerationEntity e) => "Settlement " + e.ExchangeCode + " " + e.BookTypeCode + " " + e.Settlement;

        /// <summary>Bills each settlement of the list in turn, its start and end logged; their messages, a line each.</summary>
        public string GlobalBillDataGeneration(List<BillDataGenerationEntity> _objBillDataGenerationEntity)
        {
            var billing = new bllBillDataGeneration(User);
            return string.Join(Environment.NewLine, _objBillDataGenerationEntity.Select(e =>
            {
                WriteLog("Global", "Start " + Name(e), "Bill");
                string result = billing.ExecuteProcedures(e, true);
                WriteLog("Global", "End " + result, "Bill");
                return result;
            }));
        }

        /// <summary>Without a licence firm (_gcLicval): whether the settlement may be billed. With one (Bill): refused when billed after the user's licence date,
        /// else billed (posted with tlPost and its PostingEnable option); "" when done.</summary>
        public string ValidateBillDataGeneration(BillDataGenerationEntity _objBillDataGenerationEntity, bool tlPost)
        {
            var e = _objBillDataGenerationEntity;
            string refused = Check(e);
            if (e._gcLicval == null)
                return refused ?? Name(e) + " may be billed";
            refused = refused ?? (e.BillDate > User.dLicencedt ? "Licence expired on " + User.dLicencedt.ToString("dd/MM/yyyy") : null);
            if (refused == null)
                new bllBillDataGeneration(User).ExecuteProcedures(e, tlPost && e.PostingEnable);
            return refused ?? "";
        }
    }
}
