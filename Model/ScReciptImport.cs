/*
 * Carries a client code and an amount, held as a double rather than a decimal.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ScReciptImport
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public double Amount { get; set; }
    }
}
