/*
 * Holds a from-to date range with a client code and a Status string, all serialized data members.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modPledgeRequestparam
    {
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string Status { get; set; }
    }
}
