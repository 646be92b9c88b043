/*
 * Carries one cash or bank voucher, its header fields and detail text, plus ic* strings that
 * travel with it.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CashBankParam
    {
        [DataMember] public string VoucherNo { get; set; }
        [DataMember] public string VoucherType { get; set; }
        [DataMember] public DateTime VoucherDate { get; set; }
        [DataMember] public string CashBankCode { get; set; }
        [DataMember] public string SeriesCode { get; set; }
        /// <summary>
        /// ChequeNo is a long, so leading zeros in a cheque number are not kept.
        /// </summary>
        [DataMember] public long ChequeNo { get; set; }
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public string Narration { get; set; }
        [DataMember] public string Details { get; set; }
        /// <summary>
        /// The ic* members are plain strings or a bool beside the typed fields, and no link between
        /// them is enforced here.
        /// </summary>
        [DataMember] public string iccashbankvouchernumber { get; set; }
        [DataMember] public string icuseraction { get; set; }
        [DataMember] public string icfirmnumber { get; set; }
        [DataMember] public string icfinancialyear { get; set; }
        [DataMember] public string iccashbankmain { get; set; }
        [DataMember] public string iccashbankdetail { get; set; }
        /// <summary>
        /// icAutoVoucher defaults to false.
        /// </summary>
        [DataMember] public bool icAutoVoucher { get; set; }
    }
}
