/*
 * Defines a brokerage share: share code, client, exchange and share percentage.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BrokerageSharingMasterParam
    {
        [DataMember]
        public string ShareCode { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string ExchangeCode { get; set; }
        /// <summary>
        /// SharePerc is decimal, and no 0 to 100 range is enforced here.
        /// </summary>
        [DataMember]
        public decimal SharePerc { get; set; }
    }
}
