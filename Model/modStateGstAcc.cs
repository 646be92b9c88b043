/*
 * Links a state code and a Gstin to an account code, with a UserAction string carried beside them.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modStateGstAcc
    {
        [DataMember]
        public string StateCode { get; set; }
        [DataMember]
        public string Gstin { get; set; }
        [DataMember]
        public string AccountCode { get; set; }
        [DataMember]
        public string UserAction { get; set; }
    }
}
