/*
 * Holds an XML directory and file name, a response file name, and the icmodified and
 * iccalledfromld values, each typed as a string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getEKYCImport
    {
        [DataMember] public string icxmldirectory { get; set; }
        [DataMember] public string icxmlfilename { get; set; }
        [DataMember] public string icreponsefilename { get; set; }
        [DataMember] public string icmodified { get; set; }
        [DataMember] public string iccalledfromld { get; set; }
    }
}
