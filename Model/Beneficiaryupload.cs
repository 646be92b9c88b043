/*
 * One beneficiary upload row: DP id, beneficiary id, ISIN, client code, quantity and remarks.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class Beneficiaryupload
    {
        [DataMember] public string DpId { get; set; }
        [DataMember] public string BeneficiaryId { get; set; }
        [DataMember] public string Isin { get; set; }
        [DataMember] public string ClientCode { get; set; }
        /// <summary>
        /// Quantity is decimal, so fractional values are representable and it defaults to 0.
        /// </summary>
        [DataMember] public decimal Quantity { get; set; }
        [DataMember] public string Remarks { get; set; }
    }
}
