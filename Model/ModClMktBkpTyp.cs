/*
 * Carries one file row: its exchange, book type and codes, dates, several file names and the file
 * type, a settlement number, flags and a response message.
 */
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
        [DataMember] public string CBOOKTYPE { get; set; }
        [DataMember] public string CBOOKTYPECODE { get; set; }
        [DataMember] public string CFILENAME { get; set; }
        [DataMember] public string CFILETYPE { get; set; }
        [DataMember] public string COPERATION { get; set; }
        /// <summary>
        /// CFILENAME, CNEWFILENAME, CORIGINALFileName and tcMainFilename are four separate members,
        /// and each one must be set on its own.
        /// </summary>
        [DataMember] public string CORIGINALFileName { get; set; }
        [DataMember] public string CSEGMENTPERMITTED { get; set; }
        [DataMember] public DateTime DENDDATE { get; set; }
        [DataMember] public int IMPORT_FLAG { get; set; }
        /// <summary>
        /// NAddToHavala, NAddToOblig and NSelect are bools, while IMPORT_FLAG and NSettlement are
        /// ints.
        /// </summary>
        [DataMember] public bool NAddToHavala { get; set; }
        [DataMember] public bool NAddToOblig { get; set; }
        [DataMember] public bool NSelect { get; set; }
        [DataMember] public int NSettlement { get; set; }
        [DataMember] public string tcMainFilename { get; set; }
        [DataMember] public string CRESPONSEMSG { get; set; }
    }
}
