/*
 * Holds a PoaId and PoaName pair as a serializable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class POAIDMasterEntity
    {
        [DataMember]
        public string PoaId { get; set; }
        [DataMember]
        public string PoaName { get; set; }
    }
}
