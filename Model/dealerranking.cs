/*
 * Holds a date range and a branch code. Unset dates serialize as DateTime.MinValue, not as null.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class dealerranking
    {
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
        [DataMember] public string BranchCode { get; set; }
    }
}
