/*
 * Links a CTCL terminal id on an exchange to a branch and client.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CTCLterminalParam
    {
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public string TerminalId { get; set; }
        [DataMember]
        public string BranchCode { get; set; }
        /// <summary>
        /// ClientCode is stored as given, and nothing here requires it to be set.
        /// </summary>
        [DataMember]
        public string ClientCode { get; set; }
    }
}
