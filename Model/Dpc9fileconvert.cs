/*
 * Serializable data contract for one row: exchange code, int settlement number, client code, Isin
 * and a decimal quantity, with no logic of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class Dpc9fileconvert
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public int SettlementNo { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string Isin { get; set; }
        [DataMember] public decimal Quantity { get; set; }
    }
}
