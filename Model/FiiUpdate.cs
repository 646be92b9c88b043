/*
 * Serializable data contract naming a client code, contract number and segment, all strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FiiUpdate
    {
        /// <summary>
        /// With no Name given, the lower-case clientCode becomes the serialized member name exactly
        /// as written.
        /// </summary>
        [DataMember] public string clientCode { get; set; }
        [DataMember] public string ContractNo { get; set; }
        [DataMember] public string Segment { get; set; }
    }
}
