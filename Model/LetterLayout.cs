/*
 * Pairs a report code with a report name, both strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class LetterLayout
    {
        [DataMember] public string ReportCode { get; set; }
        [DataMember] public string ReportName { get; set; }
    }
}
