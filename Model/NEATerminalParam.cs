/*
 * Holds one terminal entry as strings: the exchange code, terminal id, branch code and user id.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class NEATerminalParam
    {
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public string TerminalId { get; set; }
        [DataMember]
        public string BranchCode { get; set; }
        [DataMember]
        public string UserId { get; set; }
    }
}
