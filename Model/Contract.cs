using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class Contract
    {
        [DataMember] public string BuySell { get; set; }
    }
}
