/*
 * Holds one brokerage slab for a code and exchange: decimal SlabFrom and SlabTo bounds and the
 * brokerage for that slab; nothing here checks that SlabFrom is at most SlabTo.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class TurnOverBrokerageMasterParam
    {
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public decimal SlabFrom { get; set; }
        [DataMember]
        public decimal SlabTo { get; set; }
        [DataMember]
        public decimal Brokerage { get; set; }
    }
}
