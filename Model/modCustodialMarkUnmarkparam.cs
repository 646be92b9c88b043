/*
 * Pairs a trade date with a client code. An unset date serializes as DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modCustodialMarkUnmarkparam
    {
        [DataMember] public DateTime TradeDate { get; set; }
        [DataMember] public string ClientCode { get; set; }
    }
}
