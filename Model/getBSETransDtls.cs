/*
 * Holds a transaction code, its description and a decimal charge amount, each marked as a
 * serialized data member.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getBSETransDtls
    {
        [DataMember]
        public string TranCode { get; set; }
        [DataMember]
        public string TranDesc { get; set; }
        [DataMember]
        public decimal Charges { get; set; }
    }
}
