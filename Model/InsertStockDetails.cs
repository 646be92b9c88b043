/*
 * Describes one stock move: a decimal Quantity of a scrip from ClientCode to ToClientCode.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class InsertStockDetails
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ToClientCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public decimal Quantity { get; set; }
    }
}
