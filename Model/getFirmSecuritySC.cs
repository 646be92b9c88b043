/*
 * Holds one firm's view, add, edit and delete permissions for a menu name. Each is a bool that
 * serializes as false when never set.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getFirmSecuritySC
    {
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string MenuName { get; set; }
        [DataMember] public bool AllowView { get; set; }
        [DataMember] public bool AllowAdd { get; set; }
        [DataMember] public bool AllowEdit { get; set; }
        [DataMember] public bool AllowDelete { get; set; }
    }
}
