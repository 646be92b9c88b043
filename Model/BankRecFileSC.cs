/*
 * Names a bank, a file type and an end date for a bank reconciliation file request.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BankRecFileSC
    {
        [DataMember] public string BankCode { get; set; }
        [DataMember] public string FileType { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
    }
}
