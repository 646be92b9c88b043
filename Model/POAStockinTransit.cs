/*
 * Carries a client code, scrip code and an as-of date, which defaults to DateTime.MinValue if
 * omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class POAStockinTransit
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public DateTime AsOfDate { get; set; }
    }
}
