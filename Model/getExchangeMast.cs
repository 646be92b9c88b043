/*
 * Holds an exchange's code, name and segment as three serialized string data members.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getExchangeMast
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string ExchangeName { get; set; }
        [DataMember] public string Segment { get; set; }
    }
}
