/*
 * Serializable data contract pairing a report code with two bool flags, ByEmail and ByFax, both
 * false by default.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class EmailFaxAutomateSC
    {
        [DataMember]
        public string ReportCode { get; set; }
        [DataMember]
        public bool ByEmail { get; set; }
        [DataMember]
        public bool ByFax { get; set; }
    }
}
