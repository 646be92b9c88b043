/*
 * Serializable data contract mapping a Code to a Country string, with an IsFamily flag beside
 * them.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DomicileCountryLookup
    {
        [DataMember] public bool IsFamily { get; set; }
        [DataMember] public string Code { get; set; }
        [DataMember] public string Country { get; set; }
    }
}
