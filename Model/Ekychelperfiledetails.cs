/*
 * Serializable data contract describing one file by its FileType, FileName and Remarks, all
 * strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class Ekychelperfiledetails
    {
        [DataMember] public string FileType { get; set; }
        [DataMember] public string FileName { get; set; }
        [DataMember] public string Remarks { get; set; }
    }
}
