/*
 * Serializable data contract for one transaction row: an int TransId, a decimal quantity and the
 * DpId and BeneficiaryId it refers to.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DematshareInOutEditDetZoom
    {
        [DataMember] public int TransId { get; set; }
        [DataMember] public decimal Quantity { get; set; }
        [DataMember] public string DpId { get; set; }
        [DataMember] public string BeneficiaryId { get; set; }
    }
}
