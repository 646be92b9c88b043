/*
 * Carries one client code, its only serialized data member.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modOpeningStockparam
    {
        [DataMember] public string ClientCode { get; set; }
    }
}
