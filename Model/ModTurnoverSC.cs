/*
 * Holds an exchange code, a client filter, start and end dates, and an int AngleSelection for a
 * turnover query.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModTurnoverSC
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string ClientFilter { get; set; }
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
        [DataMember] public int AngleSelection { get; set; }
    }
}
