/*
 * Selects buy-ins to reverse by exchange, settlement number and reversal date.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BuyInReversalparam
    {
        [DataMember] public string ExchangeCode { get; set; }
        /// <summary>
        /// SettlementNo defaults to 0 when unset.
        /// </summary>
        [DataMember] public int SettlementNo { get; set; }
        [DataMember] public DateTime ReversalDate { get; set; }
    }
}
