/*
 * Serializable data contract keying a Formats string by client code, segment, book type and
 * exchange.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FiiFormats
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string Formats { get; set; }
        [DataMember] public string Segment { get; set; }
        [DataMember] public string Booktype { get; set; }
        [DataMember] public string Exchange { get; set; }
    }
}
