/*
 * Holds an exchange parameter's name and value with a Checked flag, which serializes as false when
 * never set.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getExchangeParameterCheckerMaker
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string ParameterName { get; set; }
        [DataMember] public string ParameterValue { get; set; }
        [DataMember] public bool Checked { get; set; }
    }
}
