/*
 * Carries an exchange, terminal id and branch code with a UserAction string; all four are plain
 * strings and nothing here checks them.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SqOffCtclTerminalParam
    {
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public string TerminalId { get; set; }
        [DataMember]
        public string BranchCode { get; set; }
        [DataMember]
        public string UserAction { get; set; }
    }
}
