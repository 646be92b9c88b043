using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>For each client detail compared, the codes of the clients whose detail differs between the firms (null when not compared).</summary>
    [Serializable, DataContract]
    public class modMastDetSynch
    {
        [DataMember]
        public List<string> Address { get; set; }
        [DataMember]
        public List<string> Ucc { get; set; }
        [DataMember]
        public List<string> Email { get; set; }
        [DataMember]
        public List<string> UserDefined { get; set; }
        [DataMember]
        public List<string> ControlOptions { get; set; }
        [DataMember]
        public List<string> Remissier { get; set; }
    }
}
