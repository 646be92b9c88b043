/*
 * Holds a stamp rate for one combination of exchange, state and commodity; the rate is a decimal
 * that is 0 when omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class StateWiseStampSC
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string StateCode { get; set; }
        [DataMember] public string CommodityCode { get; set; }
        [DataMember] public decimal StampRate { get; set; }
    }
}
