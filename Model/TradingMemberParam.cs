/*
 * Holds a trading member's code and name with an exchange code and a client code, all as plain
 * strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class TradingMemberParam
    {
        [DataMember]
        public string MemberCode { get; set; }
        [DataMember]
        public string MemberName { get; set; }
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
    }
}
