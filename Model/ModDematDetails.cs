/*
 * Carries one client's demat row: code, name, branch, DP id and beneficiary id, with a decimal
 * ledger balance that is zero when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModDematDetails
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ClientName { get; set; }
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public string DpId { get; set; }
        [DataMember] public string BeneficiaryId { get; set; }
        [DataMember] public decimal LedgerBalance { get; set; }
    }
}
