/*
 * Carries one client code for a beneficiary dividend allocation request.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BeneficiaryDivAllocationSC
    {
        [DataMember] public string ClientCode { get; set; }
    }
}
