/*
 * Serializable data contract naming a client code, an int contract number and a trade date.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DigitalContract
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public int ContractNo { get; set; }
        [DataMember] public DateTime TradeDate { get; set; }
    }
}
