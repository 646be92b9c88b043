/*
 * Serializable data contract for one dealer: code, name, branch code and mobile number, all
 * strings with no validation.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DealerMasterParam
    {
        [DataMember]
        public string DealerCode { get; set; }
        [DataMember]
        public string DealerName { get; set; }
        [DataMember]
        public string BranchCode { get; set; }
        [DataMember]
        public string MobileNo { get; set; }
    }
}
