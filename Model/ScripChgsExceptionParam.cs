/*
 * Holds scrip-level charge values for one exchange from a start date: transaction charges, stamp
 * duty and Stt, each a non-nullable decimal that arrives as 0 when omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ScripChgsExceptionParam
    {
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public string ScripCode { get; set; }
        [DataMember]
        public DateTime StartDate { get; set; }
        [DataMember]
        public decimal TrxCharges { get; set; }
        [DataMember]
        public decimal StampDuty { get; set; }
        [DataMember]
        public decimal Stt { get; set; }
    }
}
