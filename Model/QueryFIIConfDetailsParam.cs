/*
 * Carries OwnCode, Segment and FormatNo; FormatNo is an int that is 0 when not supplied.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class QueryFIIConfDetailsParam
    {
        [DataMember] public string OwnCode { get; set; }
        [DataMember] public string Segment { get; set; }
        [DataMember] public int FormatNo { get; set; }
    }
}
