/*
 * Sets a branch's buy, sell and net limits for an exchange and segment.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BranchCTCLimitParam
    {
        [DataMember]
        public string BranchCode { get; set; }
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public string Segment { get; set; }
        /// <summary>
        /// The three limits are independent decimals, and NetLimit is not computed from BuyLimit
        /// and SellLimit here.
        /// </summary>
        [DataMember]
        public decimal BuyLimit { get; set; }
        [DataMember]
        public decimal SellLimit { get; set; }
        [DataMember]
        public decimal NetLimit { get; set; }
    }
}
