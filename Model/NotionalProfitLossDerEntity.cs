/*
 * Carries a single client code as a serializable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class NotionalProfitLossDerEntity
    {
        [DataMember] public string ClientCode { get; set; }
    }
}
