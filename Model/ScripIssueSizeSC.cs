/*
 * Holds a scrip's code and name with its issue size as a decimal.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ScripIssueSizeSC
    {
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public string ScripName { get; set; }
        [DataMember] public decimal IssueSize { get; set; }
    }
}
