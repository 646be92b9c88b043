/*
 * Wraps a single client code as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModClient
    {
        [DataMember]
        public string ClientCode { get; set; }
    }
}
