/*
 * Holds a from-to date range with bank, client and box series strings. Strings left unset
 * serialize as null.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modChqRetDetailsparam
    {
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
        [DataMember] public string BankCode { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string BoxSeries { get; set; }
    }
}
