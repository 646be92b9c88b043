/*
 * Holds one client and scrip pair with its valuation as a decimal.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ScripValuationGrid
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public decimal Valuation { get; set; }
    }
}
