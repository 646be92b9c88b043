/*
 * Carries one RM record as five strings: RmCode, RmName, branch and contact details, without any
 * validation.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class GetRelationshipMaster
    {
        [DataMember] public string RmCode { get; set; }
        [DataMember] public string RmName { get; set; }
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Mobile { get; set; }
    }
}
