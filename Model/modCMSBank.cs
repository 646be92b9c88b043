/*
 * Holds a CMS bank's code and name together with a bank code and an account number, all strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modCMSBank
    {
        [DataMember] public string CmsBankCode { get; set; }
        [DataMember] public string CmsBankName { get; set; }
        [DataMember] public string BankCode { get; set; }
        [DataMember] public string AccountNo { get; set; }
    }
}
