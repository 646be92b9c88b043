/*
 * Serializable data contract keying a comparison by exchange and book type codes, an int
 * settlement number and a trade date.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ExchOurComparisionParam
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BookTypeCode { get; set; }
        [DataMember] public int SettlementNo { get; set; }
        [DataMember] public DateTime TradeDate { get; set; }
    }
}
