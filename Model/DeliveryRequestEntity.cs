/*
 * Serializable data contract for one request: an int RequestId, client code, DpId and
 * BeneficiaryId, a scrip code, a double quantity, a request date and a reference number.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DeliveryRequestEntity
    {
        /// <summary>
        /// RequestId is zero until the caller sets it, since nothing in this class assigns it.
        /// </summary>
        [DataMember]
        public int RequestId { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string DpId { get; set; }
        [DataMember]
        public string BeneficiaryId { get; set; }
        [DataMember]
        public string ScripCode { get; set; }
        [DataMember]
        public double Quantity { get; set; }
        [DataMember]
        public DateTime RequestDate { get; set; }
        [DataMember]
        public string ReferenceNo { get; set; }
    }
}
