/*
 * Holds an exchange code and a product code, a from-to date range, a journal date, a decimal rate,
 * an account, a file name and an integer PostJv.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>Rate: the exchange's turnover charge %, or a bounced cheque's charge.</summary>
    [Serializable, DataContract]
    public class getTurnChargesRefund
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string ProductCode { get; set; }
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
        [DataMember] public DateTime JournalDate { get; set; }
        [DataMember] public decimal Rate { get; set; }
        [DataMember] public string Account { get; set; }
        [DataMember] public string FileName { get; set; }
        /// <summary>
        /// PostJv is an int, not a bool, so any integer value passes through serialization
        /// unchanged.
        /// </summary>
        [DataMember] public int PostJv { get; set; }
    }
}
