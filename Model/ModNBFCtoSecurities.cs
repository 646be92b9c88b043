/*
 * Pairs a securities firm string with an as-on date.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModNBFCtoSecurities
    {
        [DataMember] public string SecuritiesFirm { get; set; }
        [DataMember] public DateTime AsOnDate { get; set; }
    }
}
