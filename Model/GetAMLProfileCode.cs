/*
 * Holds one profile code with its description and an integer RiskLevel, which is 0 when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class GetAMLProfileCode
    {
        [DataMember] public string ProfileCode { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public int RiskLevel { get; set; }
    }
}
