/*
 * Holds bank summary settings: a reco-up-to date, an int RecoMade, the prior financial year, a
 * commodity firm number and a file name.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModBankSumParamSC
    {
        [DataMember] public DateTime RecoUptoDate { get; set; }
        [DataMember] public int RecoMade { get; set; }
        [DataMember] public string PreFinancialYear { get; set; }
        [DataMember] public string CommodityFirmNumber { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
