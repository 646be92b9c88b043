/*
 * Filters brokerage slab details by client, exchange and branch.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ClientBrokerageSlabDetailParamSC
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BranchCode { get; set; }
    }
}
