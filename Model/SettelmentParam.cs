/*
 * Holds a settlement's exchange, book type, number and start and end dates; it sits in
 * Model.TransactionModel, so its default data contract namespace differs from the other Model
 * types.
 */
using System;
using System.Runtime.Serialization;

namespace Model.TransactionModel
{
    [Serializable, DataContract]
    public class SettelmentParam
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BookTypeCode { get; set; }
        [DataMember] public int SettlementNo { get; set; }
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
        /// <summary>
        /// Nullable, unlike the start and end dates, so payin and payout may stay unset.
        /// </summary>
        [DataMember] public DateTime? PayinDate { get; set; }
        [DataMember] public DateTime? PayoutDate { get; set; }
    }
}
