/*
 * Links a client to an STP provider and custodian code, with an active flag.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ClientContractSTPParam
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string StpProvider { get; set; }
        [DataMember]
        public string CustodianCode { get; set; }
        /// <summary>
        /// Active defaults to false, so an unset flag reads as inactive.
        /// </summary>
        [DataMember]
        public bool Active { get; set; }
    }
}
