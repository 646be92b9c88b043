/*
 * Carries a to-date, a voucher date, client and account codes and a decimal charge rate; both
 * dates default to DateTime.MinValue when omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class WriteOffExProcParam
    {
        [DataMember] public DateTime ToDate { get; set; }
        [DataMember] public DateTime VoucherDate { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string AccountCode { get; set; }
        [DataMember] public decimal ChargeRate { get; set; }
    }
}
