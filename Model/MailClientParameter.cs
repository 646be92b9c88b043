using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class MailClientParameter
    {
        [DataMember] public int FinancialYear { get; set; }
        [DataMember] public string JobName { get; set; }
        [DataMember] public string MailBody { get; set; }
        [DataMember] public string MailSubject { get; set; }
        [DataMember] public string SenderAddress { get; set; }
        [DataMember] public string FirmName { get; set; }
        [DataMember] public JobType jobType { get; set; }
        /// <summary>When the job runs, HH:mm.</summary>
        [DataMember] public string JobTime { get; set; }
        /// <summary>A contract-note job's mails go a client at a time (else by family).</summary>
        [DataMember] public bool IsSingle { get; set; }
        /// <summary>A statement job's period ends on TransReportDate; TransReportPeriod is its length (Monthly, Quarterly, HalfYearly, Yearly).</summary>
        [DataMember] public DateTime TransReportDate { get; set; }
        [DataMember] public string TransReportPeriod { get; set; }
    }
}
