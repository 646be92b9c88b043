/*
 * Holds report options: two int date switches, four flag strings, the start, end and ledger dates,
 * and a scheduler string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModSydaliaWmsReport
    {
        /// <summary>
        /// INENTIREDATE and INMODIFIEDDATE are plain ints, so any value passes and this type gives
        /// no meaning to any of them.
        /// </summary>
        [DataMember] public int INENTIREDATE { get; set; }
        [DataMember] public int INMODIFIEDDATE { get; set; }
        [DataMember] public string INACTIVECLIENTS { get; set; }
        [DataMember] public string INWMSFLAG { get; set; }
        [DataMember] public string INBANKWMSFLAG { get; set; }
        [DataMember] public string IC2OR3INONE { get; set; }
        [DataMember] public DateTime IDSTARTDATE { get; set; }
        [DataMember] public DateTime IDENDDATE { get; set; }
        [DataMember] public DateTime IDLEDGERDATE { get; set; }
        [DataMember] public string ICSCHEDULER { get; set; }
    }
}
