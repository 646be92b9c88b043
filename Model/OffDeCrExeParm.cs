/*
 * Carries the client, offset account, voucher number, date, narration and amount for one voucher;
 * omitted VoucherDate and Amount arrive as DateTime.MinValue and 0.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class OffDeCrExeParm
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string OffsetAccount { get; set; }
        [DataMember] public DateTime VoucherDate { get; set; }
        [DataMember] public string Narration { get; set; }
        [DataMember] public string VoucherNo { get; set; }
        [DataMember] public decimal Amount { get; set; }
    }
}
