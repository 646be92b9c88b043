using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace FenraTo.Web.Services
{
    /// <summary>A bill run's login and exchanges, and which of the date's settlements each bill type takes.</summary>
    public class BillRequest
    {
        public modUser User { get; set; }
        public string[] ExchangeNames { get; set; }

        static readonly string[] Groups = { "N", "BN", "O", "BO" };

        /// <summary>A settlement of a listed exchange whose group is the bill type's (0 N, 1 BN, 2 O, 3 BO) or none of these four.</summary>
        bool Picks(BillDataGenerationEntity s, int type) =>
            ExchangeNames.Any(n => n.Trim() == s.ExchangeName) && (s.GroupCode == Groups[type] || !Groups.Contains(s.GroupCode));

        public bool CheckOperationSegmentPermitted(BillDataGenerationEntity settlement) => Picks(settlement, 0);

        public bool CheckOperationSegmentPermittedTwo(BillDataGenerationEntity settlement) => Picks(settlement, 1);

        public bool CheckOperationSegmentPermittedThree(BillDataGenerationEntity settlement) => Picks(settlement, 2);

        public bool CheckOperationSegmentPermittedFour(BillDataGenerationEntity settlement) => Picks(settlement, 3);
    }

    /// <summary>A background bill job's rules and status ("Generate" while it runs).</summary>
    public class BillJobState
    {
        public BillRequest Rules { get; set; }
        public string Status { get; set; }
    }

    /// <summary>The common contract numbering of a bill run, in the background.</summary>
    public class BackgroundBillJob
    {
        public BillJobState Context { get; set; }
        public List<BillDataGenerationEntity> Bills { get; set; }

        /// <summary>Numbers the bills' contracts; Status then "Done", or the error.</summary>
        public void Run()
        {
            try
            {
                new BLL.bllBillDataGeneration(Context.Rules.User).Execute_ContractNumber(Bills);
                Context.Status = "Done";
            }
            catch (Exception e)
            {
                Context.Status = "Error: " + e.Message;
            }
        }
    }
}
