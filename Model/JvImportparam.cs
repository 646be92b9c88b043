/*
 * Holds the settings for importing a voucher file: the file name, voucher date, account and series
 * codes, and a narration.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class JvImportparam
    {
        [DataMember] public string FileName { get; set; }
        [DataMember] public DateTime VoucherDate { get; set; }
        [DataMember] public string AccountCode { get; set; }
        [DataMember] public string SeriesCode { get; set; }
        [DataMember] public string Narration { get; set; }
    }
}
