/*
 * Records a client's lien on a date, with a decimal amount and a PayType string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class LienPayinPayoutSC
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public DateTime LienDate { get; set; }
        [DataMember] public decimal LienAmount { get; set; }
        [DataMember] public string PayType { get; set; }
    }
}
