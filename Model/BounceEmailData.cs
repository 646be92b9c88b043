/*
 * One bounced mail log entry: date, address, log id, client code and subject.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BounceEmailData
    {
        [DataMember] public DateTime MailDate { get; set; }
        [DataMember] public string EmailID { get; set; }
        /// <summary>
        /// LogId is an int and defaults to 0 when unset.
        /// </summary>
        [DataMember] public int LogId { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string Subject { get; set; }
    }
}
