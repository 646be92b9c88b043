/*
 * Holds an as-on date, a client filter, and the cash and FO exchange lists as strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModNetPosParam
    {
        [DataMember] public DateTime AsOnDate { get; set; }
        [DataMember] public string ClientFilter { get; set; }
        [DataMember] public string CashExchanges { get; set; }
        [DataMember] public string FoExchanges { get; set; }
    }
}
