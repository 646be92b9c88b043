using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ScIBTLookup
    {
        [DataMember] public int IbtId { get; set; }
        /// <summary>A to approve, R to reject.</summary>
        [DataMember] public string Status { get; set; }
    }
}
