/*
 * Serializable data contract giving a start and end date, an exchange code and a file name as one
 * filter argument.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ConfirmStateFilterCriteria
    {
        [DataMember] public DateTime StartDate { get; set; }
        [DataMember] public DateTime EndDate { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
