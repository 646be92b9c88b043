/*
 * Carries one settlement row: a Nselect flag, exchange and book type codes, an int settlement
 * number, a file name and an int IMPORT_FLAG.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModSettleExchMast
    {
        [DataMember] public bool Nselect { get; set; }
        [DataMember] public string EXCHANGECODE { get; set; }
        [DataMember] public string BOOKTYPECODE { get; set; }
        [DataMember] public int SETTLEMENTNO { get; set; }
        [DataMember] public string CFILENAME { get; set; }
        [DataMember] public int IMPORT_FLAG { get; set; }
        /// <summary>
        /// CBOOKTYPECODE is a member separate from BOOKTYPECODE, and each is serialized under its
        /// own name.
        /// </summary>
        [DataMember] public string CBOOKTYPECODE { get; set; }
    }
}
