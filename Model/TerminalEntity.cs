/*
 * Holds a terminal's code and name with an exchange code, a branch code and a client code, all as
 * strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class TerminalEntity
    {
        [DataMember] public string TerminalCode { get; set; }
        [DataMember] public string TerminalName { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public string ClientCode { get; set; }
    }
}
