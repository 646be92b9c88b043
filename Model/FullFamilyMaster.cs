/*
 * Carries one family record as six strings for DataContract or binary serialization: the family's
 * code and name, its branch and segments, and its sub-group code and name.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FullFamilyMaster
    {
        [DataMember] public string FamilyCode { get; set; }
        [DataMember] public string FamilyName { get; set; }
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public string Segments { get; set; }
        [DataMember] public string SubGroupCode { get; set; }
        [DataMember] public string SubGroupName { get; set; }
    }
}
