/*
 * Carries one branch code for a hold details request.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BranchHoldDetails
    {
        [DataMember] public string BranchCode { get; set; }
    }
}
