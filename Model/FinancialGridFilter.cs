/*
 * Serializable data contract giving a client code, an OrderCriteria string and an int file type.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class FinancialGridFilter
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string OrderCriteria { get; set; }
        [DataMember] public int FileType { get; set; }
    }
}
