/*
 * Holds a trade date, terminal code, transaction type, decimal quantity and remarks, each a
 * serialized data member.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class tblDeleteDay
    {
        [DataMember] public DateTime TradeDate { get; set; }
        [DataMember] public string TerminalCode { get; set; }
        [DataMember] public string TranType { get; set; }
        [DataMember] public decimal Quantity { get; set; }
        [DataMember] public string Remarks { get; set; }
    }
}
