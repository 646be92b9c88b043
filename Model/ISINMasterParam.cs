/*
 * Carries an ISIN with its company name, security type and face value.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ISINMasterParam
    {
        [DataMember]
        public string Isin { get; set; }
        [DataMember]
        public string CompanyName { get; set; }
        [DataMember]
        public string SecurityType { get; set; }
        /// <summary>
        /// This is nullable, so an absent face value stays null rather than reading as zero.
        /// </summary>
        [DataMember]
        public decimal? FaceValue { get; set; }
    }
}
