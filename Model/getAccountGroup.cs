/*
 * Holds an account group's code, name and parent, with NewGroupCode carried beside GroupCode. All
 * four are serialized data members.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getAccountGroup
    {
        [DataMember] public string GroupCode { get; set; }
        [DataMember] public string GroupName { get; set; }
        [DataMember] public string ParentGroup { get; set; }
        [DataMember] public string NewGroupCode { get; set; }
    }
}
