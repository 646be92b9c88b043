/*
 * Holds a client code, an exchange code and an item code with a decimal MaxQuantity, serialized as
 * four data members.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modclientcommitemModificationgrd
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public string ItemCode { get; set; }
        [DataMember]
        public decimal MaxQuantity { get; set; }
    }
}
