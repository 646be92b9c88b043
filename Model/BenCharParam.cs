/*
 * Each member is a plain auto-property marked DataMember, so the whole set serializes as one
 * contract. That set covers the date range, charges, narration and series options, and the three
 * tcRakshaksql* connection strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>The beneficiary-charges run's settings (BenCharges' job string).</summary>
    [Serializable, DataContract]
    public class BenCharParam
    {
        /// <summary>
        /// tdStartdate and tdEnddate bound the run, and no order between them is checked here.
        /// </summary>
        [DataMember] public DateTime tdStartdate { get; set; }
        [DataMember] public DateTime tdEnddate { get; set; }
        /// <summary>
        /// tnBentopoolcharge, tnIntercharge and tnOffmarket are doubles, unlike the decimal amounts
        /// used in other models.
        /// </summary>
        [DataMember] public double tnBentopoolcharge { get; set; }
        [DataMember] public double tnIntercharge { get; set; }
        [DataMember] public double tnOffmarket { get; set; }
        [DataMember] public DateTime tdMarketdate { get; set; }
        /// <summary>
        /// tnInpercentage and the other tn* flags are ints rather than bools, so any integer passes
        /// through unchanged.
        /// </summary>
        [DataMember] public int tnInpercentage { get; set; }
        [DataMember] public string tcSeriescode { get; set; }
        [DataMember] public string tcSeriestag { get; set; }
        [DataMember] public string tcExchcode { get; set; }
        /// <summary>
        /// The four narration lines are independent strings, and none defaults to another.
        /// </summary>
        [DataMember] public string tcNarrationline1 { get; set; }
        [DataMember] public string tcNarrationline2 { get; set; }
        [DataMember] public string tcNarrationline3 { get; set; }
        [DataMember] public string tcNarrationline4 { get; set; }
        [DataMember] public string tcSpecialjv { get; set; }
        [DataMember] public string tcOffsetaccount { get; set; }
        /// <summary>
        /// tdJournaldate is separate from tdMarketdate and from the start and end dates.
        /// </summary>
        [DataMember] public DateTime tdJournaldate { get; set; }
        [DataMember] public string tcSpecialbooktypecode { get; set; }
        [DataMember] public int tnSpecialvallan { get; set; }
        [DataMember] public int tnBothside { get; set; }
        [DataMember] public int tnPerscriponlyonce { get; set; }
        [DataMember] public string tcDematfilter { get; set; }
        [DataMember] public string tcFileGenerate { get; set; }
        [DataMember] public string tcBroksetoffacc { get; set; }
        [DataMember] public int tnExcludePOA { get; set; }
        [DataMember] public int tnActiveclients { get; set; }
        /// <summary>
        /// Like every other member, these three strings are serialized because they are marked
        /// DataMember.
        /// </summary>
        [DataMember] public string tcRakshaksqlsource { get; set; }
        [DataMember] public string tcRakshaksqluser { get; set; }
        [DataMember] public string tcRakshaksqlpassword { get; set; }
    }
}
