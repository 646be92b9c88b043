/*
 * Serializable data contract of filter arguments: a date range, client, exchange and branch codes,
 * a firm filter, main and sub strings, and four int switches.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FinanceFilterCriteria
    {
        /// <summary>
        /// Both dates default to DateTime.MinValue if left unset, since DateTime is a value type.
        /// </summary>
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string MainString { get; set; }
        [DataMember] public string SubString { get; set; }
        /// <summary>
        /// AngleSelection, IgnoreStartDate, PrintAcctWithoutTran and EconfirmFlag are ints rather
        /// than bools, each zero unless the caller sets it.
        /// </summary>
        [DataMember] public int AngleSelection { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public string FirmFilter { get; set; }
        [DataMember] public int IgnoreStartDate { get; set; }
        [DataMember] public int PrintAcctWithoutTran { get; set; }
        [DataMember] public int EconfirmFlag { get; set; }
    }
}
