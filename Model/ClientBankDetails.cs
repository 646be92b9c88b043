/*
 * Names a client's default bank account number.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ClientBankDetails
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string DefaultAccountNo { get; set; }
    }
}
