/*
 * Holds a branch, a date range, a file name and an integer FileType for one file transmission.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class MasterFileTransmissionPara
    {
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
        [DataMember] public string FileName { get; set; }
        [DataMember] public int FileType { get; set; }
    }
}
