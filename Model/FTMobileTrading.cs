/*
 * Serializable data contract pairing a branch code with a file name.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FTMobileTrading
    {
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
