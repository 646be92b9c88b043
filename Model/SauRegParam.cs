/*
 * Carries a client filter and a scrip filter, both as strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SauRegParam
    {
        [DataMember] public string ClientFilter { get; set; }
        [DataMember] public string ScripFilter { get; set; }
    }
}
