/*
 * Carries one terminal mapping as five strings that link an exchange code and a terminal and its
 * id to a client code and a dealer code.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class GetCtclTerminalMaster
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string Terminal { get; set; }
        [DataMember] public string TerminalId { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string DealerCode { get; set; }
    }
}
