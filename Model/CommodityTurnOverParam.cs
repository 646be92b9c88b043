/*
 * Serializable data contract carrying option type, charge code, exchange code, an optional start
 * date and a decimal rate.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CommodityTurnOverParam
    {
        [DataMember]
        public string OptionType { get; set; }
        [DataMember]
        public string ChargeCode { get; set; }
        [DataMember]
        public string ExchangeCode { get; set; }
        /// <summary>
        /// Nullable, so a caller can leave the start date unset instead of sending
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }
        [DataMember]
        public decimal Rate { get; set; }
    }
}
