/*
 * Serializable data contract pairing a commodity code and exchange code with a rate type string
 * and a decimal rate.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CommoditySpecificParam
    {
        [DataMember]
        public string CommodityCode { get; set; }
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public string RateType { get; set; }
        [DataMember]
        public decimal Rate { get; set; }
    }
}
