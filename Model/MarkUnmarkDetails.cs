/*
 * Pairs an integer trade id with a bool Custodial flag.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class MarkUnmarkDetails
    {
        [DataMember] public int TradeId { get; set; }
        [DataMember] public bool Custodial { get; set; }
    }
}
