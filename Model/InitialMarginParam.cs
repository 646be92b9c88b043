/*
 * Holds the criteria for a margin query: a transaction date, exchange and product codes, and a
 * client filter string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class InitialMarginParam
    {
        [DataMember] public DateTime TransactionDate { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string ProductCode { get; set; }
        [DataMember] public string ClientFilter { get; set; }
    }
}
