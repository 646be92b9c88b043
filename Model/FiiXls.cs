/*
 * Serializable data contract holding an e-mail body, address and subject plus a VerticalContract
 * value kept as a string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FiiXls
    {
        [DataMember] public string EmailBody { get; set; }
        [DataMember] public string EmailID { get; set; }
        [DataMember] public string EmailSubject { get; set; }
        [DataMember] public string VerticalContract { get; set; }
    }
}
