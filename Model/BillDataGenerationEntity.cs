using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BillDataGenerationEntity
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BookTypeCode { get; set; }
        [DataMember] public int Settlement { get; set; }
        [DataMember] public DateTime BillDate { get; set; }
    }
}
