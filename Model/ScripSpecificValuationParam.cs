/*
 * Carries a client code and a scrip code as a serializable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ScripSpecificValuationParam
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
    }
}
