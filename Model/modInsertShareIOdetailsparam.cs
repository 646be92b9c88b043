/*
 * Holds an exchange code and an integer settlement number with a transaction date and the client,
 * scrip and transaction type strings, all serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modInsertShareIOdetailsparam
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public int SettlementNo { get; set; }
        [DataMember] public DateTime TransDate { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public string TranType { get; set; }
    }
}
