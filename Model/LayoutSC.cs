/*
 * Holds a report's integer id and name, with its whole layout kept as one string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class LayoutSC
    {
        [DataMember] public int ReportID { get; set; }
        [DataMember] public string ReportName { get; set; }
        [DataMember] public string LayoutData { get; set; }
    }
}
