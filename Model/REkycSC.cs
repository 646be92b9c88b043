/*
 * Carries a request number and a client code; RequestNo is 0 when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class REkycSC
    {
        [DataMember] public int RequestNo { get; set; }
        [DataMember] public string ClientCode { get; set; }
    }
}
