/*
 * Pairs an integer trade id with an integer contract number.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class Institutionalsumm
    {
        [DataMember] public int TradeId { get; set; }
        [DataMember] public int ContractNo { get; set; }
    }
}
