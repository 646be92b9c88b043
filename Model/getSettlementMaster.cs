using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getSettlementMaster
    {
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BookTypeCode { get; set; }
        [DataMember] public int SettlementNo { get; set; }
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
        [DataMember] public DateTime? PayinDate { get; set; }
        [DataMember] public DateTime? PayoutDate { get; set; }
    }
}
