/*
 * Carries one order row: a scrip code, a BuySell string, and a decimal quantity and rate.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModOfflineOrderEntryGrid
    {
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public string BuySell { get; set; }
        [DataMember] public decimal Quantity { get; set; }
        [DataMember] public decimal Rate { get; set; }
    }
}
