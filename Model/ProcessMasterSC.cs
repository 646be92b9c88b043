/*
 * Holds a process code and a process name as a serializable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ProcessMasterSC
    {
        [DataMember]
        public string ProcessCode { get; set; }
        [DataMember]
        public string ProcessName { get; set; }
    }
}
