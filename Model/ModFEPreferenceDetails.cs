/*
 * Holds one preference string set for a given client, exchange and instrument code.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModFEPreferenceDetails
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string InstrumentCode { get; set; }
        [DataMember] public string Preference { get; set; }
    }
}
