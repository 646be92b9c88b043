/*
 * Carries a single client code as a serializable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SendEmailClientDetails
    {
        [DataMember] public string ClientCode { get; set; }
    }
}
