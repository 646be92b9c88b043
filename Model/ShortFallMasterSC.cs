/*
 * Pairs a charge code with a shortfall percentage held as a decimal.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ShortFallMasterSC
    {
        [DataMember] public string ChargeCode { get; set; }
        [DataMember] public decimal ShortfallPercent { get; set; }
    }
}
