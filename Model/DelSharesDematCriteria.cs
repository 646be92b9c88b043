/*
 * Serializable data contract of filter arguments: exchange and book type codes, a settlement
 * number, client and scrip filter strings, an OnlyMismatch value and an output file name.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DelSharesDematCriteria
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BookTypeCode { get; set; }
        [DataMember] public int Settlement { get; set; }
        [DataMember] public string ClientFilter { get; set; }
        [DataMember] public string ScripFilter { get; set; }
        /// <summary>
        /// An int rather than a bool, so it is zero when the caller leaves it unset.
        /// </summary>
        [DataMember] public int OnlyMismatch { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
