/*
 * Sets the date and filters for a brokerage tally.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BrokTallyCriteria
    {
        [DataMember] public DateTime TransactionDate { get; set; }
        [DataMember] public string BillFilter { get; set; }
        [DataMember] public string LedgerFilter { get; set; }
        [DataMember] public string BranchFilter { get; set; }
        /// <summary>
        /// tnAngleselection and tnIncludecustodian are ints, so any value passes through.
        /// </summary>
        [DataMember] public int tnAngleselection { get; set; }
        /// <summary>
        /// tcCashfilter and tcFofilter are kept apart from BillFilter, LedgerFilter and
        /// BranchFilter.
        /// </summary>
        [DataMember] public string tcCashfilter { get; set; }
        [DataMember] public string tcFofilter { get; set; }
        [DataMember] public int tnIncludecustodian { get; set; }
    }
}
