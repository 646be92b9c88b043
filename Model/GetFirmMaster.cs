/*
 * Pairs a firm number, kept as a string, with a firm name.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class GetFirmMaster
    {
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string FirmName { get; set; }
    }
}
