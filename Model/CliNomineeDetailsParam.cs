/*
 * One client nominee: number, name, relation and share percent.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CliNomineeDetailsParam
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public int NomineeNo { get; set; }
        [DataMember]
        public string NomineeName { get; set; }
        [DataMember]
        public string Relation { get; set; }
        /// <summary>
        /// SharePercent is decimal, and nothing here checks that nominees' shares add up to 100.
        /// </summary>
        [DataMember]
        public decimal SharePercent { get; set; }
    }
}
