/*
 * Carries one scrip code as its only serialized data member.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modmutualfundSM
    {
        [DataMember] public string ScripCode { get; set; }
    }
}
