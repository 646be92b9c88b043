/*
 * Holds a region's code and name together with a ZoneCode string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class RegionalMasterParam
    {
        [DataMember] public string RegionCode { get; set; }
        [DataMember] public string RegionName { get; set; }
        [DataMember] public string ZoneCode { get; set; }
    }
}
