/*
 * Serializable data contract in the Model.Paramaters namespace holding a DpCode, DpName,
 * Depository, DpId and SebiRegNo, all strings with no validation.
 */
using System;
using System.Runtime.Serialization;

namespace Model.Paramaters
{
    [Serializable, DataContract]
    public class DpMasterParam
    {
        [DataMember]
        public string DpCode { get; set; }
        [DataMember]
        public string DpName { get; set; }
        [DataMember]
        public string Depository { get; set; }
        [DataMember]
        public string DpId { get; set; }
        [DataMember]
        public string SebiRegNo { get; set; }
    }
}
