/*
 * Serializable data contract describing one outgoing e-mail: to, cc and bcc addresses, subject,
 * message body, an attachment path, a report code and a SendStatus string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class EmailParameter
    {
        /// <summary>
        /// The address fields are plain strings; nothing here splits or validates them.
        /// </summary>
        [DataMember] public string ToAddress { get; set; }
        [DataMember] public string CcAddress { get; set; }
        [DataMember] public string BccAddress { get; set; }
        [DataMember] public string Subject { get; set; }
        [DataMember] public string Message { get; set; }
        [DataMember] public string AttachmentPath { get; set; }
        [DataMember] public string ReportCode { get; set; }
        [DataMember] public string SendStatus { get; set; }
    }
}
