/*
 * Pairs a file type string with a directory path string, both serialized as data members.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class filedirectory
    {
        [DataMember] public string FileType { get; set; }
        [DataMember] public string DirectoryPath { get; set; }
    }
}
