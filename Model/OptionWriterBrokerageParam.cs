/*
 * Carries a client's brokerage and minimum brokerage for one exchange; unlike
 * NormalBrokerageParam, both are plain decimals defaulting to 0.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class OptionWriterBrokerageParam
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public decimal Brokerage { get; set; }
        [DataMember]
        public decimal MinBrokerage { get; set; }
    }
}
