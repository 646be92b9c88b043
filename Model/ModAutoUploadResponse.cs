/*
 * Carries one uploaded trade's result: the client and scrip, a decimal quantity and rate, the
 * trade date and a Status string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModAutoUploadResponse
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public decimal Quantity { get; set; }
        [DataMember] public decimal Rate { get; set; }
        [DataMember] public DateTime TradeDate { get; set; }
        [DataMember] public string Status { get; set; }
    }
}
