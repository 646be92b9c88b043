/*
 * Summarises one voucher type with a long count of entries and double debit and credit totals.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class InspBookofAcctsSC
    {
        [DataMember] public string VOUCHERTYPE { get; set; }
        [DataMember] public long ENTRIES { get; set; }
        [DataMember] public double DEBIT { get; set; }
        [DataMember] public double CREDIT { get; set; }
    }
}
