/*
 * Serializable data contract of six independent bool switches; each reads false unless the caller
 * sets it, and none depends on another.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ContractsPermits
    {
        [DataMember] public bool BuySellSeparate { get; set; }
        [DataMember] public bool DailyUsReport { get; set; }
        [DataMember] public bool ExchangeWiseSaperateFile { get; set; }
        [DataMember] public bool FiiConfirmation { get; set; }
        [DataMember] public bool PdfContract { get; set; }
        [DataMember] public bool VerticalContract { get; set; }
    }
}
