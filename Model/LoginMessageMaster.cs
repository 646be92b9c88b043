/*
 * Wraps a single login message string as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class LoginMessageMaster
    {
        [DataMember] public string LoginMessage { get; set; }
    }
}
