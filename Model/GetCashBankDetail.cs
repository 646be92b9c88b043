/*
 * Describes one voucher line: its number, date, account, cheque number and narration. Receipt and
 * Payment are separate decimal amounts, and each is zero unless set.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class GetCashBankDetail
    {
        [DataMember] public string VoucherNo { get; set; }
        [DataMember] public DateTime VoucherDate { get; set; }
        [DataMember] public string Account { get; set; }
        [DataMember] public decimal Receipt { get; set; }
        [DataMember] public decimal Payment { get; set; }
        [DataMember] public string ChequeNo { get; set; }
        [DataMember] public string Narration { get; set; }
    }
}
