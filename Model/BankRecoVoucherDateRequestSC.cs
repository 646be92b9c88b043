/*
 * Asks for bank reconciliation voucher dates for one bank over a date range.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BankRecoVoucherDateRequestSC
    {
        [DataMember] public string BankCode { get; set; }
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
    }
}
