/*
 * Pairs a file name with a Signed flag that is false until set.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class PDFStatus
    {
        [DataMember] public string FileName { get; set; }
        [DataMember] public bool Signed { get; set; }
    }
}
