/*
 * Holds a zone code and a zone name as two string data members, serialized by
 * DataContractSerializer.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ZonalParam
    {
        [DataMember] public string ZoneCode { get; set; }
        [DataMember] public string ZoneName { get; set; }
    }
}
