/*
 * Carries one scrip's decimal rate for an exchange on a rate date.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class NBFCValData
    {
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public DateTime RateDate { get; set; }
        [DataMember] public decimal Rate { get; set; }
    }
}
