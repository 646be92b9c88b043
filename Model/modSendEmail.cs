/*
 * Holds a message's to address, subject and body as three serialized strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modSendEmail
    {
        [DataMember] public string ToAddress { get; set; }
        [DataMember] public string Subject { get; set; }
        [DataMember] public string Body { get; set; }
    }
}
