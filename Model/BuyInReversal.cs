/*
 * Carries one closeout id for a buy-in reversal.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BuyInReversal
    {
        [DataMember] public int CloseoutId { get; set; }
    }
}
