/*
 * Holds a date string and ten double fields, from NTOTALVOL to NCUROPTVOL. As doubles they can
 * carry binary rounding, so their sums may not match exact decimal totals.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getFirmTurnplusbrok
    {
        /// <summary>
        /// The date is kept as a string, so its format is whatever the producer wrote, and it
        /// orders as text rather than by date.
        /// </summary>
        [DataMember] public string DTRANSACTIONDATE { get; set; }
        [DataMember] public double NTOTALVOL { get; set; }
        [DataMember] public double NCASHVOL { get; set; }
        [DataMember] public double NFUTVOL { get; set; }
        [DataMember] public double NOPTVOL { get; set; }
        [DataMember] public double NEXOPTVOL { get; set; }
        [DataMember] public double NCUREXOPTVOL { get; set; }
        [DataMember] public double NEXOPTVOL1 { get; set; }
        [DataMember] public double NCURASOPTVOL { get; set; }
        [DataMember] public double NCURFUTVOL { get; set; }
        [DataMember] public double NCUROPTVOL { get; set; }
    }
}
