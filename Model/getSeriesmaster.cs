/*
 * Pairs a series code with a voucher type and an integer start number, which defaults to 0.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getSeriesmaster
    {
        [DataMember] public string SeriesCode { get; set; }
        [DataMember] public string VoucherType { get; set; }
        [DataMember] public int StartNo { get; set; }
    }
}
