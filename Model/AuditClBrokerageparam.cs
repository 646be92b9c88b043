/*
 * Filters a client brokerage audit by date range, client code and operator.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class AuditClBrokerageparam
    {
        /// <summary>
        /// Nothing here checks that StartDate is on or before EndDate.
        /// </summary>
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string Operator { get; set; }
    }
}
