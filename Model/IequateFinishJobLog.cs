/*
 * Carries one job-run log row as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>One run of a scheduled job, as the job pages record it.</summary>
    [Serializable, DataContract]
    public class IequateFinishJobLog
    {
        [DataMember] public DateTime StartDate { get; set; }
        /// <summary>
        /// The start time is kept as text, apart from the DateTime StartDate, so the two must be
        /// read together to place a run.
        /// </summary>
        [DataMember] public string StartTime { get; set; }
        [DataMember] public string Exchange { get; set; }
        [DataMember] public string FileName { get; set; }
        [DataMember] public string JobName { get; set; }
        /// <summary>
        /// jobFor is a plain int that any value passes.
        /// </summary>
        [DataMember] public int jobFor { get; set; }
        [DataMember] public string Status { get; set; }
        [DataMember] public string JobRemarks { get; set; }
    }
}
