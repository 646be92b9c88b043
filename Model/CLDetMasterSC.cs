/*
 * Carries one client code for a client detail master request.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CLDetMasterSC
    {
        [DataMember] public string ClientCode { get; set; }
    }
}
