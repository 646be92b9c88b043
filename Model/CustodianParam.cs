/*
 * Serializable data contract holding a custodian code, custodian name and SebiRegNo together with
 * a client code, all plain strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CustodianParam
    {
        [DataMember]
        public string CustodianCode { get; set; }
        [DataMember]
        public string CustodianName { get; set; }
        [DataMember]
        public string SebiRegNo { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
    }
}
