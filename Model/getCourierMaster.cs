/*
 * Holds a courier's code and name as two serialized string data members.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getCourierMaster
    {
        [DataMember]
        public string CourierCode { get; set; }
        [DataMember]
        public string CourierName { get; set; }
    }
}
