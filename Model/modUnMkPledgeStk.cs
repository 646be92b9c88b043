/*
 * Holds an integer pledge ID, the current pledge code, client and scrip codes, and a NewPledgeCode
 * sent beside the current one.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modUnMkPledgeStk
    {
        [DataMember] public int PledgeId { get; set; }
        [DataMember] public string PledgeCode { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public string NewPledgeCode { get; set; }
    }
}
