/*
 * Carries the criteria for a shortage delivery query: exchange, book type, settlement, transaction
 * type, scrip, market date and several filter strings, plus a file name. The int fields default to
 * 0 and the date to DateTime.MinValue, and the filter strings stay null unless the sender sets
 * them.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ShortageDeliveryEntity
    {
        [DataMember] public int AngleSelection { get; set; }
        [DataMember] public string TransactionType { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BookType { get; set; }
        [DataMember] public int Settlement { get; set; }
        [DataMember] public string NodelFilter { get; set; }
        [DataMember] public string PhysicalFilter { get; set; }
        [DataMember] public string DematFilter { get; set; }
        [DataMember] public string SettlementFilter { get; set; }
        [DataMember] public string tcProductfilter { get; set; }
        [DataMember] public DateTime tdMarketdate { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
