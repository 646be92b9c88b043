/*
 * Describes one close-out entry for a client and scrip, with decimal Quantity and Rate that are
 * zero when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class InternalCloseOutDetails
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public decimal Quantity { get; set; }
        [DataMember] public decimal Rate { get; set; }
    }
}
