/*
 * Holds a client code and a scrip code with an as-on date, each serialized as a data member.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modNBFCtoPOAparam
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public DateTime AsOnDate { get; set; }
    }
}
