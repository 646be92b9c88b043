/*
 * Holds a pledgee's code and name together with a depository id and a BoId string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SCGetPledgeeMaster
    {
        [DataMember] public string PledgeeCode { get; set; }
        [DataMember] public string PledgeeName { get; set; }
        [DataMember] public string DpId { get; set; }
        [DataMember] public string BoId { get; set; }
    }
}
