/*
 * Describes a voucher number series for a bank code and voucher type: a prefix, a start number and
 * an end number.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class GetVoucharSeriesParam
    {
        [DataMember]
        public string BankCode { get; set; }
        [DataMember]
        public string VoucherType { get; set; }
        [DataMember]
        public string Prefix { get; set; }
        [DataMember]
        public int StartNo { get; set; }
        /// <summary>
        /// This is nullable, so a series can carry no end number, whereas StartNo is 0 when unset.
        /// </summary>
        [DataMember]
        public int? EndNo { get; set; }
    }
}
