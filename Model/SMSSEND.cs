/*
 * Holds one client's code, name, mobile number and message text, with an NSelect flag that is
 * false until set.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SMSSEND
    {
        [DataMember] public string CCLIENTCODE { get; set; }
        [DataMember] public string CCLIENTNAME { get; set; }
        [DataMember] public string CMOBILE { get; set; }
        [DataMember] public string CMESSAGE { get; set; }
        [DataMember] public bool NSelect { get; set; }
    }
}
