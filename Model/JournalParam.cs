/*
 * Carries one journal voucher's number, date, invoice number, narration and a Details string.
 * VoucherDate is DateTime.MinValue when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class JournalParam
    {
        [DataMember] public string VoucherNo { get; set; }
        [DataMember] public DateTime VoucherDate { get; set; }
        [DataMember] public string InvoiceNo { get; set; }
        [DataMember] public string Narration { get; set; }
        [DataMember] public string Details { get; set; }
    }
}
