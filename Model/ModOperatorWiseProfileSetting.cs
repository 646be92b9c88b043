/*
 * Links a user name to a profile code and a ProClientCode, with a UserAction string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModOperatorWiseProfileSetting
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string ProfileCode { get; set; }
        [DataMember] public string ProClientCode { get; set; }
        [DataMember] public string UserAction { get; set; }
    }
}
