/*
 * Holds a firm's number and name, its current and new financial year, a user name, a password, a
 * service name and a Status string. All eight are serialized as plain string data members.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modCreateNewFinancialYear
    {
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string FirmName { get; set; }
        [DataMember] public string FinancialYear { get; set; }
        [DataMember] public string NewFinancialYear { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string ServiceName { get; set; }
        [DataMember] public string Status { get; set; }
    }
}
