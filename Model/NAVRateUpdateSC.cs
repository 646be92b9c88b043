/*
 * Holds one scheme's NAV rate, as a double, for a NAV date, together with the scheme's code and
 * name.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class NAVRateUpdateSC
    {
        [DataMember] public DateTime NAVDATE { get; set; }
        [DataMember] public string SCHEMECODE { get; set; }
        [DataMember] public string SCHEMENAME { get; set; }
        [DataMember] public double NAVRATE { get; set; }
    }
}
