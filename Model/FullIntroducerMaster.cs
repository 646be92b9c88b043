/*
 * Carries one introducer record as eight strings: identity and branch, PAN and contact details,
 * and a bank code with an account number. No member checks format or length.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FullIntroducerMaster
    {
        [DataMember] public string IntroducerCode { get; set; }
        [DataMember] public string IntroducerName { get; set; }
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public string Pan { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Mobile { get; set; }
        [DataMember] public string BankCode { get; set; }
        [DataMember] public string BankAccount { get; set; }
    }
}
