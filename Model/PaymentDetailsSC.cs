/*
 * Carries a voucher number and a client code as a serializable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class PaymentDetailsSC
    {
        [DataMember] public string VoucherNo { get; set; }
        [DataMember] public string ClientCode { get; set; }
    }
}
