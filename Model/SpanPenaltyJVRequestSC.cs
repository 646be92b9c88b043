/*
 * Carries an exchange, book type, settlement number, client code and account code; SettlementNo is
 * a plain int that arrives as 0 when omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SpanPenaltyJVRequestSC
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BookTypeCode { get; set; }
        [DataMember] public int SettlementNo { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string AccountCode { get; set; }
    }
}
