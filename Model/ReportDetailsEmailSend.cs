/*
 * Holds a report's code and name with the subject and body text of an e-mail, plus a CalledFrom
 * string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ReportDetailsEmailSend
    {
        [DataMember] public string ReportCode { get; set; }
        [DataMember] public string ReportName { get; set; }
        [DataMember] public string Subject { get; set; }
        [DataMember] public string Body { get; set; }
        [DataMember] public string CalledFrom { get; set; }
    }
}
