/*
 * Holds one configuration key and value string for an integer software type, all serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modAppWebConfig
    {
        [DataMember] public int SoftwareType { get; set; }
        [DataMember] public string ConfigKey { get; set; }
        [DataMember] public string ConfigValue { get; set; }
    }
}
