/*
 * Carries firm, client and scrip filters, a start date, an OnlyMismatch value and a file name;
 * OnlyMismatch is an int rather than a bool and is 0 when omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class UltimateStatusDeliveryCriteria
    {
        [DataMember] public string FirmFilter { get; set; }
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public string ClientFilter { get; set; }
        [DataMember] public string ScripFilter { get; set; }
        [DataMember] public int OnlyMismatch { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
