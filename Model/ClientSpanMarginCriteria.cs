/*
 * Serializable data contract that carries two dates, a client filter and a file name as one
 * request argument, with no logic of its own.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ClientSpanMarginCriteria
    {
        [DataMember] public DateTime TransactionDate { get; set; }
        [DataMember] public DateTime PreviousDate { get; set; }
        [DataMember] public string ClientFilter { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
