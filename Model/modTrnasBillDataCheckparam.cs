/*
 * Holds a settlement filter string, a start and end date, and an OnlyDifference flag that defaults
 * to false.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modTrnasBillDataCheckparam
    {
        [DataMember] public string SettlementFilter { get; set; }
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
        [DataMember] public bool OnlyDifference { get; set; }
    }
}
