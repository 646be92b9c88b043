/*
 * Filters or identifies a beneficiary by DP id, DP code, name and client code.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BeneficiaryMasterParam
    {
        [DataMember]
        public string DpId { get; set; }
        [DataMember]
        public string DpCode { get; set; }
        [DataMember]
        public string BeneficiaryName { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
    }
}
