/*
 * Holds a category code with a child code and a child name, as three serialized strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class rmschildcat
    {
        [DataMember] public string CategoryCode { get; set; }
        [DataMember] public string ChildCode { get; set; }
        [DataMember] public string ChildName { get; set; }
    }
}
