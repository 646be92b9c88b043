using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ClientDetail
    {
        [DataMember] public string CLientCode { get; set; }
        [DataMember] public string Clientname { get; set; }
        [DataMember] public string Segment { get; set; }
        [DataMember] public string FamilyCode { get; set; }
    }
}
