/*
 * Holds a sub-broker's share percentage for one client and exchange; SharePercent is a decimal and
 * nothing here limits its range.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SubBrokerageDetailSC
    {
        [DataMember]
        public string SubBrokerCode { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string Exchange { get; set; }
        [DataMember]
        public decimal SharePercent { get; set; }
    }
}
