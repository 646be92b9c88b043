/*
 * Holds one client's settlement figures for a transaction date: fund balance, security value,
 * settled amount and remarks.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ActualSettlementReportParam
    {
        /// <summary>
        /// An unset DateTime serializes as DateTime.MinValue rather than as null.
        /// </summary>
        [DataMember] public DateTime TransactionDate { get; set; }
        [DataMember] public string ClientCode { get; set; }
        /// <summary>
        /// FundBalance, SecurityValue and SettledAmount are decimal, so amounts keep exact base-10
        /// precision and default to 0.
        /// </summary>
        [DataMember] public decimal FundBalance { get; set; }
        [DataMember] public decimal SecurityValue { get; set; }
        [DataMember] public decimal SettledAmount { get; set; }
        [DataMember] public string Remarks { get; set; }
    }
}
