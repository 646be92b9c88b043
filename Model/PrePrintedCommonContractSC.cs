using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>One field of a pre-printed layout: its print position, for the common layout or an exchange (ExchCode) and branch.</summary>
    [Serializable, DataContract]
    public class PrePrintedCommonContractSC
    {
        [DataMember] public string ExchCode { get; set; }
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public string FieldName { get; set; }
        [DataMember] public decimal TopPos { get; set; }
        [DataMember] public decimal LeftPos { get; set; }
    }
}
