/*
 * Records a client's UCC code and status on one exchange.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CliUccDetailsParam
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public string UccCode { get; set; }
        /// <summary>
        /// Status is free text with no fixed set of values here.
        /// </summary>
        [DataMember]
        public string Status { get; set; }
    }
}
