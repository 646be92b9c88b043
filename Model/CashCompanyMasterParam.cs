/*
 * Identifies a cash company by code, name and city.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CashCompanyMasterParam
    {
        [DataMember]
        public string CompanyCode { get; set; }
        [DataMember]
        public string CompanyName { get; set; }
        [DataMember]
        public string City { get; set; }
    }
}
