/*
 * Serializable data contract bundling the arguments of a position export: client and exchange
 * codes, several option strings, a transaction date, a segment type and a run of int switches. It
 * holds no logic, so unset ints arrive as zero and unset strings as null.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FTPositionExportParam
    {
        [DataMember] public string tcClientcode { get; set; }
        [DataMember] public string tcExchangecode { get; set; }
        [DataMember] public string tcExportdatafor { get; set; }
        [DataMember] public string tcOperation { get; set; }
        [DataMember] public string tcOptionwriterexposure { get; set; }
        [DataMember] public string tcVersioncontrol { get; set; }
        [DataMember] public DateTime tdTransactiondate { get; set; }
        /// <summary>
        /// The tn-prefixed members are ints rather than bools, so each defaults to zero when the
        /// caller leaves it unset.
        /// </summary>
        [DataMember] public int tnDealerexchangeselection { get; set; }
        [DataMember] public int tnDealerfrontendcode { get; set; }
        [DataMember] public int tnDealermaster { get; set; }
        [DataMember] public int tnEntireclients { get; set; }
        [DataMember] public int tnOptionselected { get; set; }
        [DataMember] public int tnProductclassification { get; set; }
        [DataMember] public string segmentType { get; set; }
        /// <summary>
        /// tnLowestDealer and tnIgnoreprovider are ints too and are zero unless set.
        /// </summary>
        [DataMember] public int tnLowestDealer { get; set; }
        [DataMember] public int tnIgnoreprovider { get; set; }
    }
}
