/*
 * Holds one offset rule: an integer OrderPreference, a first and a second exchange code, and the
 * offset account.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class GlobalOffsetMasterParam
    {
        [DataMember]
        public int OrderPreference { get; set; }
        [DataMember]
        public string FirstExchange { get; set; }
        [DataMember]
        public string SecondExchange { get; set; }
        [DataMember]
        public string OffsetAc { get; set; }
    }
}
