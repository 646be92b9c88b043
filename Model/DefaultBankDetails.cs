/*
 * Serializable data contract pairing a bank code with LastChqNo, which is kept as a string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DefaultBankDetails
    {
        [DataMember]
        public string BankCode { get; set; }
        [DataMember]
        public string LastChqNo { get; set; }
    }
}
