using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>Names a file in the download folder that holds a compressed result.</summary>
    [Serializable, DataContract]
    public class clsZipFile
    {
        [DataMember] public string ZipName { get; set; }
        [DataMember(EmitDefaultValue = false)] public byte[] ZipStream { get; set; }
    }
}
