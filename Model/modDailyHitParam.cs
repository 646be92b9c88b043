/*
 * Holds a date range, a software type given as a string, and operator and menu filter strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modDailyHitParam
    {
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
        [DataMember] public string SoftwareType { get; set; }
        [DataMember] public string OperatorFilter { get; set; }
        [DataMember] public string MenuFilter { get; set; }
    }
}
