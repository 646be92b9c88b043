using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModClMktBkpTyp
    {
        [DataMember] public string CNEWFILENAME { get; set; }
        [DataMember] public string CEXCHANGE { get; set; }
        [DataMember] public DateTime DTRANDATE { get; set; }
    }
}
