/*
 * Pairs a split terminal with a decimal split percent, which serializes with its exact decimal
 * digits.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class generalsplitmodify
    {
        [DataMember] public string SplitTerminal { get; set; }
        [DataMember] public decimal SplitPercent { get; set; }
    }
}
