/*
 * Carries one request id, which is 0 when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ReceiptRequestEntity
    {
        [DataMember]
        public int RequestId { get; set; }
    }
}
