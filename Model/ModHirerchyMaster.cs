/*
 * Describes one hierarchy node by code and name, with a ParentCode that links it upward and a
 * UserAction string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModHirerchyMaster
    {
        [DataMember] public string HierarchyCode { get; set; }
        [DataMember] public string HierarchyName { get; set; }
        [DataMember] public string ParentCode { get; set; }
        [DataMember] public string UserAction { get; set; }
    }
}
