/*
 * Carries a scrip code, client code, transaction type string and a decimal quantity.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ScripDataSC
    {
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string TranType { get; set; }
        [DataMember] public decimal Quantity { get; set; }
    }
}
