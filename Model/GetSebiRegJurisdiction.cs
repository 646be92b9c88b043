/*
 * Pairs an exchange code with SebiRegNo, both as plain strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class GetSebiRegJurisdiction
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string SebiRegNo { get; set; }
    }
}
