/*
 * Serializable data contract wrapping a single client code as a request argument.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ContractFileGenerationSc
    {
        [DataMember] public string ClientCode { get; set; }
    }
}
