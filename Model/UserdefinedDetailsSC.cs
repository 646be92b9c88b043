/*
 * Holds three strings, Field1 to Field3, along with a volume code and a broker code, all as plain
 * strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class UserdefinedDetailsSC
    {
        [DataMember] public string Field1 { get; set; }
        [DataMember] public string Field2 { get; set; }
        [DataMember] public string Field3 { get; set; }
        [DataMember] public string VolumeCode { get; set; }
        [DataMember] public string BrokerCode { get; set; }
    }
}
