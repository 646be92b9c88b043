/*
 * Selects cash segment client data by exchange, book type, settlement range, date range and
 * filters.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CashSegmentClientEntitySC
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BookTypeCode { get; set; }
        /// <summary>
        /// The settlement range and the date range are both carried, and nothing here checks their
        /// order.
        /// </summary>
        [DataMember] public int StartSettlement { get; set; }
        [DataMember] public int EndSettlement { get; set; }
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
        /// <summary>
        /// FirmFilter, ProductFilter and ScripFilter are free strings with no format imposed here.
        /// </summary>
        [DataMember] public string FirmFilter { get; set; }
        [DataMember] public string ProductFilter { get; set; }
        [DataMember] public string ScripFilter { get; set; }
    }
}
