/*
 * Serializable data contract keyed by own code, scrip code and exchange code, holding a brokerage
 * percentage and a minimum brokerage as doubles.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ConsolidatedScripBrkParam
    {
        [DataMember] public string OwnCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public double BrokeragePerc { get; set; }
        [DataMember] public double MinBrokerage { get; set; }
    }
}
