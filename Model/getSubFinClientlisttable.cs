/*
 * Carries a single client code as its only serialized data member.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getSubFinClientlisttable
    {
        [DataMember] public string ClientCode { get; set; }
    }
}
