using System;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>A whole cheque layout (Win): each field's Top and Left print position, for the common layout or a bank and branch.</summary>
    [Serializable, DataContract]
    public class PrePrintedChqWinSC
    {
        [DataMember] public string BankCode { get; set; }
        [DataMember] public string BranchCode { get; set; }
        [DataMember] public decimal DateTop { get; set; }
        [DataMember] public decimal DateLeft { get; set; }
        [DataMember] public decimal PayeeTop { get; set; }
        [DataMember] public decimal PayeeLeft { get; set; }
        [DataMember] public decimal WordsTop { get; set; }
        [DataMember] public decimal WordsLeft { get; set; }
        [DataMember] public decimal AmountTop { get; set; }
        [DataMember] public decimal AmountLeft { get; set; }
    }
}
