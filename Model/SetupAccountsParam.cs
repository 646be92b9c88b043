/*
 * Holds an account's code and name with a bank code and bank account number; UniqueNo is a
 * nullable int, so it can be left unset.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SetupAccountsParam
    {
        [DataMember]
        public string AccountCode { get; set; }
        [DataMember]
        public string AccountName { get; set; }
        [DataMember]
        public string BankCode { get; set; }
        [DataMember]
        public string BankAccountNo { get; set; }
        [DataMember]
        public int? UniqueNo { get; set; }
    }
}
