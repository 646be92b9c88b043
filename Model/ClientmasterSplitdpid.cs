/*
 * Serializable data contract that ties a client code to one DpId and BeneficiaryId pair, with a
 * flag marking whether that pair is the default.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ClientmasterSplitdpid
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string DpId { get; set; }
        [DataMember]
        public string BeneficiaryId { get; set; }
        [DataMember]
        public bool IsDefault { get; set; }
    }
}
