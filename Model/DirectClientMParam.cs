/*
 * Serializable data contract for one client: its code and name, a MainClientCode, a DpCode and an
 * Institutional flag that defaults to false.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DirectClientMParam
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string ClientName { get; set; }
        [DataMember]
        public string MainClientCode { get; set; }
        [DataMember]
        public string DpCode { get; set; }
        [DataMember]
        public bool Institutional { get; set; }
    }
}
