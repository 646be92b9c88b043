/*
 * Serializable data contract naming a Code and a DeliverTo string, with an IsFamily flag that
 * defaults to false.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DeliveryContract
    {
        [DataMember] public bool IsFamily { get; set; }
        [DataMember] public string Code { get; set; }
        [DataMember] public string DeliverTo { get; set; }
    }
}
