/*
 * Holds a setting's type and value along with a bool Status and a Result string, all serialized as
 * data members.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modCheckSettingOption
    {
        [DataMember] public string SettingType { get; set; }
        [DataMember] public string SettingValue { get; set; }
        [DataMember] public bool Status { get; set; }
        [DataMember] public string Result { get; set; }
    }
}
