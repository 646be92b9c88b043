using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>A margin column of an imported margin file, in file order after the client code; Selected ones are summed.</summary>
    [Serializable, DataContract]
    public class GetMarRiskMonitor
    {
        [DataMember] public string MarginType { get; set; }
        [DataMember] public bool Selected { get; set; }
    }
}
