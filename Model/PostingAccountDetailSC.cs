/*
 * Holds a module, charge code and account code, with a CashBank flag that stays false when a
 * sender omits it.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class PostingAccountDetailSC
    {
        [DataMember]
        public string Module { get; set; }
        [DataMember]
        public string ChargeCode { get; set; }
        [DataMember]
        public string AccountCode { get; set; }
        [DataMember]
        public bool CashBank { get; set; }
    }
}
