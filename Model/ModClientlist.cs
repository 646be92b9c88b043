/*
 * Holds an int AngleSelection with a main filter string and a sub filter string for listing
 * clients.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModClientlist
    {
        [DataMember] public int AngleSelection { get; set; }
        [DataMember] public string MainFilter { get; set; }
        [DataMember] public string SubFilter { get; set; }
    }
}
