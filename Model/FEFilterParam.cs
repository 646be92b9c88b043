/*
 * Serializable data contract of four filter strings, branch, family, region and client codes, with
 * no validation.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FEFilterParam
    {
        [DataMember]
        public string BranchCode { get; set; }
        [DataMember]
        public string FamilyCode { get; set; }
        [DataMember]
        public string RegionCode { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
    }
}
