/*
 * Carries a date range, a double interest rate and a file name; both dates default to
 * DateTime.MinValue if omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class RunningBalanceCriteria
    {
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
        [DataMember] public double InterestRate { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
