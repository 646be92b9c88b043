/*
 * Serializable data contract for one e-mail log record, holding login fields, job and recipient
 * details, trading keys, two dates and a status flag. Besides the empty constructor, a copy
 * constructor duplicates another record field by field through reflection, so a caller can clone a
 * record and then change a few values.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class EmailLog
    {
        public EmailLog()
        {
        }

        /// <summary>
        /// A null log makes the copy throw, because PropertyInfo.GetValue on a null target for an
        /// instance property raises TargetException.
        /// </summary>
        public EmailLog(EmailLog log)
        {
            // Reflecting over typeof(EmailLog) rather than log.GetType() copies only EmailLog's
            // own public properties; each of these has a public setter, so SetValue succeeds for
            // every one, and strings are shared but immutable, so changing the copy leaves the
            // source as it was.
            foreach (var property in typeof(EmailLog).GetProperties())
                property.SetValue(this, property.GetValue(log));
        }

        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public string Datastring { get; set; }
        [DataMember] public string BookTypeCode { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ContractNo { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string FamilyCode { get; set; }
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string FormatNo { get; set; }
        [DataMember] public string JobName { get; set; }
        [DataMember] public string JobType { get; set; }
        [DataMember] public string Recipient { get; set; }
        [DataMember] public string Segment { get; set; }
        [DataMember] public string UserAction { get; set; }
        [DataMember] public DateTime EmailDate { get; set; }
        [DataMember] public DateTime TradeDate { get; set; }
        [DataMember] public long SettlementNo { get; set; }
        [DataMember] public bool Status { get; set; }
    }
}
