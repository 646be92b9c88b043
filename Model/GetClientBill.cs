/*
 * Wraps a single client code as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class GetClientBill
    {
        [DataMember] public string ClientCode { get; set; }
    }
}
