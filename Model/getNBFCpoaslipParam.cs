/*
 * Names a client and a slip book number with an integer FromSlip to ToSlip range. Unset slip
 * numbers serialize as 0.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getNBFCpoaslipParam
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string BookNo { get; set; }
        [DataMember]
        public int FromSlip { get; set; }
        [DataMember]
        public int ToSlip { get; set; }
    }
}
