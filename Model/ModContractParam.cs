/*
 * Holds the transaction and market dates, a client filter, a double MarginPercent and an output
 * file name for a contract run.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModContractParam
    {
        [DataMember] public DateTime TransactionDate { get; set; }
        [DataMember] public DateTime MarketDate { get; set; }
        [DataMember] public string ClientFilter { get; set; }
        [DataMember] public double MarginPercent { get; set; }
        [DataMember] public string OutputFile { get; set; }
    }
}
