using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ExchSpanMarginSC
    {
        [DataMember] public bool Nselect { get; set; }
        [DataMember] public string EXCHCODE { get; set; }
        [DataMember] public string OPERATION { get; set; }
        [DataMember] public string GROUPNAME { get; set; }
        [DataMember] public string GROUPCODE { get; set; }
        [DataMember] public int VALLAN { get; set; }
        [DataMember] public string CSEGMENTPERMITTED { get; set; }
        [DataMember] public string NEWFILENAME { get; set; }
        [DataMember] public int NOMNESYSFILE { get; set; }
        [DataMember] public string tcOriginalPath { get; set; }
        [DataMember] public DateTime DOPDATE { get; set; }
        [DataMember] public string TCEXCHMARGINFILE { get; set; }
        [DataMember] public int NSEPERATEFILE { get; set; }
        [DataMember] public int NAPPROVEDSCRIPS { get; set; }
        [DataMember] public int IgnoreBrokerage { get; set; }
        [DataMember] public string ErrorFlag { get; set; }
    }
}
