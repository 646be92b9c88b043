/*
 * Carries one client row for a report: the firm number, the client's code, name and email, an int
 * trade count and a decimal turnover.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ManualReport
    {
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ClientName { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public int Trades { get; set; }
        [DataMember] public decimal Turnover { get; set; }
    }
}
