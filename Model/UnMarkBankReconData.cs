/*
 * Identifies one bank entry by EntryId, bank code, cheque number, amount and clearance date; the
 * date defaults to DateTime.MinValue when omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class UnMarkBankReconData
    {
        [DataMember] public int EntryId { get; set; }
        [DataMember] public string BankCode { get; set; }
        [DataMember] public string ChequeNo { get; set; }
        [DataMember] public decimal Amount { get; set; }
        [DataMember] public DateTime ClearanceDate { get; set; }
    }
}
