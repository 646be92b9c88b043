/*
 * Holds a brokerage for one combination of exchange, book type, settlement, client, scrip and
 * product; the settlement number and product code are ints and the brokerage a decimal, so all
 * three are 0 when omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SpecialTermsConditionBrokParam
    {
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public string BookTypeCode { get; set; }
        [DataMember]
        public int SettlementNo { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string ScripCode { get; set; }
        [DataMember]
        public int ProductCode { get; set; }
        [DataMember]
        public decimal Brokerage { get; set; }
    }
}
