/*
 * Holds an exchange code, an integer settlement number, an as-on date and a file name as data
 * members.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modDirectPayoutparam
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public int SettlementNo { get; set; }
        [DataMember] public DateTime AsOnDate { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
