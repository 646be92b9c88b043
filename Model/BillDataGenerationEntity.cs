/*
 * Gathers every option for a bill data generation run for an exchange, book type, settlement and
 * bill date. It carries brokerage run flags, posting, subscription and GST settings, narrations
 * and level codes. Many flags come in pairs, an Enable* member beside a same-named one such as
 * EnableRunDelBrok and RunDelBrok, and the class itself does not tie the pair together. All
 * members are plain properties, so any combination can be sent.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BillDataGenerationEntity
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BookTypeCode { get; set; }
        /// <summary>
        /// Settlement is an int, so a settlement number with leading zeros loses them.
        /// </summary>
        [DataMember] public int Settlement { get; set; }
        [DataMember] public DateTime BillDate { get; set; }
        /// <summary>
        /// BSE_Depo and BSE_Odd are independent booleans, and nothing here stops both being set.
        /// </summary>
        [DataMember] public bool BSE_Depo { get; set; }
        [DataMember] public bool BSE_Odd { get; set; }
        /// <summary>
        /// The Enable* booleans from here on are separate from the same-named flags further down.
        /// </summary>
        [DataMember] public bool EnableBillDataOption { get; set; }
        [DataMember] public bool EnableChargeMinProsFees { get; set; }
        [DataMember] public bool EnableChgOrderBrokProsFees { get; set; }
        [DataMember] public bool EnableGenComContNo { get; set; }
        [DataMember] public bool EnableGenContNo { get; set; }
        [DataMember] public bool EnableIncAucContGen { get; set; }
        [DataMember] public bool EnableNewGuideLines { get; set; }
        [DataMember] public bool EnableProsFees { get; set; }
        [DataMember] public bool EnableRunCarryForBrok { get; set; }
        [DataMember] public bool EnableRunDelBrok { get; set; }
        [DataMember] public bool EnableRunMinBrok { get; set; }
        [DataMember] public bool EnableRunOneSideBrok { get; set; }
        [DataMember] public bool EnableRunOptWriteBrok { get; set; }
        [DataMember] public string ExchangeName { get; set; }
        [DataMember] public bool GenComContNo { get; set; }
        [DataMember] public string GroupCode { get; set; }
        /// <summary>
        /// LastRecord, RowStatus and the Process* flags travel with the settings, and the class
        /// never sets them itself.
        /// </summary>
        [DataMember] public bool LastRecord { get; set; }
        [DataMember] public bool Normal_Flag { get; set; }
        [DataMember] public bool Odd_Flag { get; set; }
        [DataMember] public bool PostingEnable1 { get; set; }
        [DataMember] public bool ProcessGlobalBillDone { get; set; }
        [DataMember] public string RowStatus { get; set; }
        [DataMember] public bool SubscriptionEnable1 { get; set; }
        /// <summary>
        /// _gcLicval is an ordinary string member and is serialized under that exact name.
        /// </summary>
        [DataMember] public string _gcLicval { get; set; }
        [DataMember] public bool chkNormalOdd { get; set; }
        [DataMember] public bool ApplyMarket { get; set; }
        [DataMember] public string BillDataOption { get; set; }
        /// <summary>
        /// BillGenerationType is an int with no range check here.
        /// </summary>
        [DataMember] public int BillGenerationType { get; set; }
        [DataMember] public bool ChargeMinProsFees { get; set; }
        [DataMember] public bool ChgOrderBrokProsFees { get; set; }
        [DataMember] public bool DelBrokIgnoreScripSeperate { get; set; }
        [DataMember] public bool FinPostingEnable { get; set; }
        [DataMember] public bool IgnoreSEBIRule { get; set; }
        [DataMember] public bool IncludeBF { get; set; }
        [DataMember] public bool IntradayzeroEnable { get; set; }
        /// <summary>
        /// LevelCode1 to LevelCode4 line up by number with LevelName1 to LevelName4.
        /// </summary>
        [DataMember] public string LevelCode1 { get; set; }
        [DataMember] public string LevelCode2 { get; set; }
        [DataMember] public string LevelCode3 { get; set; }
        [DataMember] public string LevelCode4 { get; set; }
        [DataMember] public string LevelName1 { get; set; }
        [DataMember] public string LevelName2 { get; set; }
        [DataMember] public string LevelName3 { get; set; }
        [DataMember] public string LevelName4 { get; set; }
        [DataMember] public bool MinBrokScripLevel { get; set; }
        /// <summary>
        /// Narration1 to Narration4 are separate from SubNARRATION1 to SubNARRATION4 and from
        /// SubBrokNarration.
        /// </summary>
        [DataMember] public string Narration1 { get; set; }
        [DataMember] public string Narration2 { get; set; }
        [DataMember] public string Narration3 { get; set; }
        [DataMember] public string Narration4 { get; set; }
        /// <summary>
        /// NewGuidLines and EnableNewGuideLines are distinct members with differently spelled
        /// names.
        /// </summary>
        [DataMember] public bool NewGuidLines { get; set; }
        [DataMember] public string Number { get; set; }
        [DataMember] public bool OptionPreCheck { get; set; }
        [DataMember] public bool PostingEnable { get; set; }
        [DataMember] public bool ProceeBillData { get; set; }
        [DataMember] public bool ProceeGlobalBillData { get; set; }
        [DataMember] public bool RegSubBrokOnly { get; set; }
        [DataMember] public bool RunCarryForBrok { get; set; }
        [DataMember] public bool RunDelBrok { get; set; }
        [DataMember] public bool RunMinBrok { get; set; }
        [DataMember] public bool RunOneSideBrok { get; set; }
        [DataMember] public bool RunOptWriteBrok { get; set; }
        /// <summary>
        /// RunTurnBrok has no Enable* counterpart, unlike the other Run* flags.
        /// </summary>
        [DataMember] public bool RunTurnBrok { get; set; }
        [DataMember] public string SeriesCode { get; set; }
        /// <summary>
        /// SubBrokDate and SubscriptionDate default to DateTime.MinValue when unset.
        /// </summary>
        [DataMember] public DateTime SubBrokDate { get; set; }
        [DataMember] public string SubBrokNarration { get; set; }
        [DataMember] public string SubNARRATION1 { get; set; }
        [DataMember] public string SubNARRATION2 { get; set; }
        [DataMember] public string SubNARRATION3 { get; set; }
        [DataMember] public string SubNARRATION4 { get; set; }
        /// <summary>
        /// SubscriptionApplyGST is a flag, while the CGST, SGST, IGST and UGST amounts are separate
        /// decimals that all default to 0.
        /// </summary>
        [DataMember] public bool SubscriptionApplyGST { get; set; }
        [DataMember] public decimal SubscriptionCGST { get; set; }
        [DataMember] public string SubscriptionCode { get; set; }
        [DataMember] public DateTime SubscriptionDate { get; set; }
        [DataMember] public bool SubscriptionEnable { get; set; }
        [DataMember] public decimal SubscriptionIGST { get; set; }
        [DataMember] public decimal SubscriptionSGST { get; set; }
        /// <summary>
        /// Both the subscription series code and the series name are carried, and nothing here
        /// keeps them consistent.
        /// </summary>
        [DataMember] public string SubscriptionSeriesCode { get; set; }
        [DataMember] public string SubscriptionSeriesName { get; set; }
        [DataMember] public decimal SubscriptionUGST { get; set; }
        /// <summary>
        /// TDSAcc names an account as a string, and TDSPer is a decimal defaulting to 0.
        /// </summary>
        [DataMember] public string TDSAcc { get; set; }
        [DataMember] public decimal TDSPer { get; set; }
        [DataMember] public bool UseSelectedSeries { get; set; }
        [DataMember] public bool WomenSpl { get; set; }
    }
}
