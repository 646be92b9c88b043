/*
 * Serializable data contract pairing a DpId with a BeneficiaryId, both plain strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DPDetailsSC
    {
        [DataMember]
        public string DpId { get; set; }
        [DataMember]
        public string BeneficiaryId { get; set; }
    }
}
