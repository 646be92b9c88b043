/*
 * Carries one trade identifier; an unset TradeId arrives as 0.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class OrderTradeDet
    {
        [DataMember] public int TradeId { get; set; }
    }
}
