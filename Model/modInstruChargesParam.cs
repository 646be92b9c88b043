/*
 * Sets a decimal charge rate for one pair of exchange code and instrument code.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modInstruChargesParam
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string InstrumentCode { get; set; }
        [DataMember] public decimal ChargeRate { get; set; }
    }
}
