/*
 * Holds a job name with its status and remarks, all as strings, for one log entry.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ValtetoFinishJobLog
    {
        [DataMember] public string JobName { get; set; }
        [DataMember] public string Status { get; set; }
        [DataMember] public string JobRemarks { get; set; }
    }
}
