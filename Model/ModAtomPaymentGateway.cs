/*
 * Holds payment gateway settings as strings: the merchant and product ids, and the request and
 * return URLs.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModAtomPaymentGateway
    {
        [DataMember]
        public string MerchantId { get; set; }
        [DataMember]
        public string ProductId { get; set; }
        [DataMember]
        public string RequestUrl { get; set; }
        [DataMember]
        public string ReturnUrl { get; set; }
    }
}
