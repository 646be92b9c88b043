/*
 * Carries one team leader record as five plain strings: code, name, branch and contact details,
 * with no validation.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FullTeamLederMaster
    {
        [DataMember] public string TeamLeaderCode { get; set; }
        [DataMember] public string TeamLeaderName { get; set; }
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Mobile { get; set; }
    }
}
