/*
 * Pairs a charge code and an exchange code with a percentage held as a decimal.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SpanPickup
    {
        [DataMember] public string ChargeCode { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public decimal Percentage { get; set; }
    }
}
