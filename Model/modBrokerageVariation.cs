/*
 * Wraps one client code, its only serialized data member.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modBrokerageVariation
    {
        [DataMember] public string ClientCode { get; set; }
    }
}
