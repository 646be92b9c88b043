/*
 * Names a client, table, exchange and brokerage code for a client master request.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CliMasterParam
    {
        [DataMember]
        public string ClientCode { get; set; }
        /// <summary>
        /// TableName is only carried as a string value here.
        /// </summary>
        [DataMember]
        public string TableName { get; set; }
        [DataMember]
        public string ExchangeCode { get; set; }
        [DataMember]
        public string BrokCode { get; set; }
    }
}
