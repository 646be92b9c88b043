/*
 * Records the user, computer name, IP address and date of an install, with OtpVerified kept as a
 * string rather than a bool.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SoftwareInstallRecord
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string ComputerName { get; set; }
        [DataMember] public string IpAddress { get; set; }
        [DataMember] public DateTime InstallDate { get; set; }
        [DataMember] public string OtpVerified { get; set; }
    }
}
