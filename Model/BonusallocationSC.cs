/*
 * Carries one client code for a bonus allocation request.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BonusallocationSC
    {
        [DataMember] public string ClientCode { get; set; }
    }
}
