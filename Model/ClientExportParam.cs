/*
 * Sets a client export's name filter, active-only flag, time selection, date range and output file
 * name.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ClientExportParam
    {
        [DataMember] public string tcClientlike { get; set; }
        /// <summary>
        /// tnOnlyactiveclient and tnTimeselection are ints, not bools.
        /// </summary>
        [DataMember] public int tnOnlyactiveclient { get; set; }
        [DataMember] public int tnTimeselection { get; set; }
        /// <summary>
        /// The dates are carried whatever tnTimeselection holds.
        /// </summary>
        [DataMember] public DateTime tdStartdate { get; set; }
        [DataMember] public DateTime tdEnddate { get; set; }
        [DataMember] public string tcFilename { get; set; }
    }
}
