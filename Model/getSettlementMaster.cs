/*
 * Holds one settlement's firm, exchange and book type, its number and date range, and optional
 * payin and payout dates. It also carries EXCHCODE, GROUPCODE, NSelect, OPERATION, TRAN_DATE,
 * VALLAN and tcFileName.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getSettlementMaster
    {
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BookTypeCode { get; set; }
        [DataMember] public int SettlementNo { get; set; }
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
        /// <summary>
        /// PayinDate and PayoutDate are nullable, so an unset value serializes as nil. StartDate,
        /// EndDate and TRAN_DATE are not nullable and serialize as DateTime.MinValue instead.
        /// </summary>
        [DataMember] public DateTime? PayinDate { get; set; }
        [DataMember] public DateTime? PayoutDate { get; set; }
        [DataMember] public string EXCHCODE { get; set; }
        [DataMember] public string GROUPCODE { get; set; }
        [DataMember] public bool NSelect { get; set; }
        [DataMember] public string OPERATION { get; set; }
        [DataMember] public DateTime TRAN_DATE { get; set; }
        [DataMember] public int VALLAN { get; set; }
        [DataMember] public string tcFileName { get; set; }
    }
}
