/*
 * Serializable data contract for one list row: client code and name, an e-mail address, a decimal
 * amount and a Status string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class EPIlstSC
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ClientName { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public decimal Amount { get; set; }
        [DataMember] public string Status { get; set; }
    }
}
