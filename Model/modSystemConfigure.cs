/*
 * Holds a firm number, a server path, an FTP path, an SMTP server with an integer port, and an
 * email ID. An unset port serializes as 0.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modSystemConfigure
    {
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string ServerPath { get; set; }
        [DataMember] public string FtpPath { get; set; }
        [DataMember] public string SmtpServer { get; set; }
        [DataMember] public int SmtpPort { get; set; }
        [DataMember] public string EmailID { get; set; }
    }
}
