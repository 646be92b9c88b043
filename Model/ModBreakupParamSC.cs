/*
 * Pairs a file name with a transaction date.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModBreakupParamSC
    {
        [DataMember] public string FileName { get; set; }
        [DataMember] public DateTime TransDate { get; set; }
    }
}
