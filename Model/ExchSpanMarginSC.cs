/*
 * Serializable data contract carrying one large set of switches, codes and paths as a single
 * argument: exchange, group and operation strings, file names and paths, two dates, three double
 * factors and many int fields. Most members keep upper-case or tc- and tn-prefixed names, and each
 * is a plain [DataMember] auto-property with no logic or validation. Every member is a value type
 * or a string, so anything the caller leaves unset arrives as zero, false, DateTime.MinValue or
 * null.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ExchSpanMarginSC
    {
        /// <summary>
        /// Nselect is the only bool; the other flag-like members are ints, which default to zero.
        /// </summary>
        [DataMember] public bool Nselect { get; set; }
        /// <summary>
        /// EXCHCODE, CEXCHANGE and TCEXCHANGE are three separate strings, as are GROUPCODE and
        /// CGROUPCODE, and OPERATION and COPERATION; no member is derived from another.
        /// </summary>
        [DataMember] public string EXCHCODE { get; set; }
        [DataMember] public string OPERATION { get; set; }
        [DataMember] public string GROUPNAME { get; set; }
        [DataMember] public string GROUPCODE { get; set; }
        [DataMember] public int VALLAN { get; set; }
        [DataMember] public string CSEGMENTPERMITTED { get; set; }
        /// <summary>
        /// NEWFILENAME, tcOriginalPath, TCEXCHMARGINFILE and tcMainFilename are independent
        /// strings, and none is built from another here.
        /// </summary>
        [DataMember] public string NEWFILENAME { get; set; }
        [DataMember] public int NOMNESYSFILE { get; set; }
        [DataMember] public string tcOriginalPath { get; set; }
        [DataMember] public DateTime DOPDATE { get; set; }
        [DataMember] public string TCEXCHMARGINFILE { get; set; }
        [DataMember] public int NSEPERATEFILE { get; set; }
        [DataMember] public int NAPPROVEDSCRIPS { get; set; }
        [DataMember] public int IgnoreBrokerage { get; set; }
        [DataMember] public string ErrorFlag { get; set; }
        [DataMember] public string CEXCHANGE { get; set; }
        [DataMember] public string CGROUPCODE { get; set; }
        [DataMember] public string COPERATION { get; set; }
        [DataMember] public string Cproddesc { get; set; }
        [DataMember] public DateTime DEXCUTIONDT { get; set; }
        [DataMember] public int NAPPCOLHAIRCUT { get; set; }
        [DataMember] public int NCOLLSCRIPS { get; set; }
        [DataMember] public int NEXCHHAIRCUT { get; set; }
        [DataMember] public int NMUTUALFUNDHC { get; set; }
        [DataMember] public int NNIFTYSCRIP { get; set; }
        /// <summary>
        /// NPREVYRSETT, NVALUFACTR and TNEXTRAMARGIN are doubles, so fractional values carry binary
        /// floating-point rounding.
        /// </summary>
        [DataMember] public double NPREVYRSETT { get; set; }
        [DataMember] public int NT2TSCRIP { get; set; }
        [DataMember] public double NVALUFACTR { get; set; }
        [DataMember] public string TCCHECKFORCDSLGROUP { get; set; }
        [DataMember] public string TCEXCHANGE { get; set; }
        [DataMember] public int TNAPPLYREVERSEMARGIN { get; set; }
        [DataMember] public int TNBENMARGINCREDIT { get; set; }
        [DataMember] public double TNEXTRAMARGIN { get; set; }
        [DataMember] public int TNINCLUDEMTMMARGIN { get; set; }
        [DataMember] public int TNMCXCURPREMIUM { get; set; }
        [DataMember] public int TNSCRIPVARMARGIN { get; set; }
        [DataMember] public string tcMainFilename { get; set; }
        [DataMember] public string tcOption { get; set; }
        [DataMember] public int tnExchangepledgestocks { get; set; }
        [DataMember] public int tnIgnoreSebimtfstock { get; set; }
        [DataMember] public int tnNewformat { get; set; }
        [DataMember] public int tnOnlyApprovedScrip { get; set; }
        [DataMember] public int tnPeakformat { get; set; }
    }
}
