/*
 * Describes one machine by user, computer name, and IP and MAC addresses, together with a BrokCode
 * and an int AllowLogin flag that any value passes.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class Machconfigure
    {
        [DataMember] public string IeUser { get; set; }
        [DataMember] public string ComputerName { get; set; }
        [DataMember] public string IpAddress { get; set; }
        [DataMember] public string MacAddress { get; set; }
        [DataMember] public string BrokCode { get; set; }
        [DataMember] public int AllowLogin { get; set; }
    }
}
