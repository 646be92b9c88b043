/*
 * Gives a decimal VarMargin for one pair of exchange code and scrip code.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modOdionVarMarginParam
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public decimal VarMargin { get; set; }
    }
}
