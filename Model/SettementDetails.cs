/*
 * Holds settings for settlement detail files: a path, exchange code, FileNameFormate, firm number,
 * group code and report version, along with the IsSeparateNJSalData flag and the integer Vallan,
 * which default to false and 0.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SettementDetails
    {
        [DataMember] public string DetailFilePath { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string FileNameFormate { get; set; }
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string GroupCode { get; set; }
        [DataMember] public string ReportVersion { get; set; }
        [DataMember] public bool IsSeparateNJSalData { get; set; }
        [DataMember] public int Vallan { get; set; }
    }
}
