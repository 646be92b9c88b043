/*
 * Assigns a decimal rate to one pair of client code and charge code, as serialized data members.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getglobalcharges
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ChargeCode { get; set; }
        [DataMember] public decimal Rate { get; set; }
    }
}
