/*
 * Serializable data contract that gathers everything about one contract note into a single object:
 * client, family and firm identities, e-mail addresses with subjects and bodies, exchange and
 * settlement keys, decimal amounts and returns, flags, three Permissions values and two string
 * lists. It holds no logic; each [DataMember] property is a plain auto-property, so every member
 * is sent across the wire and any unset string arrives as null. Several members come in parallel
 * sets for the client, the family and the SCB recipient, such as the email ids, the UkUs ints and
 * the Permissions values.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class Contract
    {
        [DataMember] public string BuySell { get; set; }
        [DataMember] public string Booktype { get; set; }
        /// <summary>
        /// ClientBcc and ClientCc sit apart from clientemailCC and clientemailbcc further down;
        /// both pairs are separate members and nothing here copies one into the other.
        /// </summary>
        [DataMember] public string ClientBcc { get; set; }
        [DataMember] public string ClientCc { get; set; }
        /// <summary>
        /// ClientCode, ContractClientCode and FamilyCode are independent strings; nothing in this
        /// class links them, so whoever builds the object must set each one.
        /// </summary>
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ClientEmail { get; set; }
        /// <summary>
        /// Numbered variants such as ClientEmail1 and ClientEmail2, ClientName1 and ClientName2, or
        /// Printable1 and Printable2 are separate members with no relation enforced between them.
        /// </summary>
        [DataMember] public string ClientEmail1 { get; set; }
        [DataMember] public string ClientEmail2 { get; set; }
        [DataMember] public string ClientEmailID { get; set; }
        [DataMember] public string ClientFax { get; set; }
        [DataMember] public string ClientMailBody { get; set; }
        [DataMember] public string ClientMailSubject { get; set; }
        [DataMember] public string ClientName { get; set; }
        [DataMember] public string ClientName1 { get; set; }
        [DataMember] public string ClientName2 { get; set; }
        [DataMember] public string ClientTelephone { get; set; }
        [DataMember] public string ContractClientCode { get; set; }
        [DataMember] public string ContractClientName { get; set; }
        [DataMember] public string ContractFamCode { get; set; }
        [DataMember] public string ContractFamGrp { get; set; }
        [DataMember] public string ContractFamName { get; set; }
        /// <summary>
        /// ContractNo and ContractNumber are both strings and ContractId is a long; they are
        /// distinct members and none is derived from another.
        /// </summary>
        [DataMember] public string ContractNo { get; set; }
        [DataMember] public string ContractNumber { get; set; }
        [DataMember] public string ContractScheme { get; set; }
        [DataMember] public string ContractSchemeCode { get; set; }
        [DataMember] public string DetailFilePath { get; set; }
        [DataMember] public string EmailID { get; set; }
        [DataMember] public string Emailids { get; set; }
        [DataMember] public string Exchange { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string FamEmail { get; set; }
        [DataMember] public string FamilyCode { get; set; }
        [DataMember] public string FamilyEmailID { get; set; }
        [DataMember] public string FamilyMailBody { get; set; }
        [DataMember] public string FamilyMailSubject { get; set; }
        [DataMember] public string FamilyName { get; set; }
        [DataMember] public string FileNameFormate { get; set; }
        [DataMember] public string FirmCode { get; set; }
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string Formats { get; set; }
        [DataMember] public string GroupCode { get; set; }
        [DataMember] public string InterestPayOut { get; set; }
        [DataMember] public string MobileNo { get; set; }
        [DataMember] public string Printable { get; set; }
        [DataMember] public string Printable1 { get; set; }
        [DataMember] public string Printable2 { get; set; }
        [DataMember] public string ReportVersion { get; set; }
        [DataMember] public string ScbEmailID { get; set; }
        /// <summary>
        /// SettlementNumber is a string while SettlementNo below is a long; the class keeps both
        /// without converting between them.
        /// </summary>
        [DataMember] public string SettlementNumber { get; set; }
        [DataMember] public string ToEmail { get; set; }
        [DataMember] public string cClientdomicilecountry { get; set; }
        [DataMember] public string cFamilydomicilecountry { get; set; }
        [DataMember] public string clientemailCC { get; set; }
        [DataMember] public string clientemailbcc { get; set; }
        [DataMember] public string segmentFii { get; set; }
        /// <summary>
        /// Money and return figures use decimal so base-ten amounts keep exact values through
        /// serialization.
        /// </summary>
        [DataMember] public decimal ContractAmount { get; set; }
        [DataMember] public decimal ContractBalance { get; set; }
        [DataMember] public decimal InterestPayOutAmount { get; set; }
        [DataMember] public decimal OpenInterestBalance { get; set; }
        [DataMember] public decimal Interest { get; set; }
        [DataMember] public decimal HLROI { get; set; }
        [DataMember] public decimal LLROI { get; set; }
        [DataMember] public decimal NetReturn { get; set; }
        [DataMember] public decimal ROI { get; set; }
        /// <summary>
        /// ContractDate is DateTime.MinValue when not set, since DateTime is a value type.
        /// </summary>
        [DataMember] public DateTime ContractDate { get; set; }
        [DataMember] public int Days { get; set; }
        /// <summary>
        /// Int members such as Days and COnfirmation default to zero when unset, so within this
        /// object a zero looks the same as a missing value.
        /// </summary>
        [DataMember] public int COnfirmation { get; set; }
        [DataMember] public long ContractId { get; set; }
        [DataMember] public long SettlementNo { get; set; }
        /// <summary>
        /// The bool flags default to false when left unset.
        /// </summary>
        [DataMember] public bool Opt_Out { get; set; }
        [DataMember] public bool IsLocked { get; set; }
        [DataMember] public bool IsSeparateNJSalData { get; set; }
        [DataMember] public bool MaintainWord { get; set; }
        /// <summary>
        /// One int per recipient set, matching the Client, Family and SCB Permissions members that
        /// follow.
        /// </summary>
        [DataMember] public int ClientUkUs { get; set; }
        [DataMember] public int ScbUkUs { get; set; }
        [DataMember] public int FamilyUkUs { get; set; }
        [DataMember] public Permissions Client { get; set; }
        [DataMember] public Permissions Family { get; set; }
        [DataMember] public Permissions SCB { get; set; }
        /// <summary>
        /// Both lists start as null because there is no constructor or initializer; a caller must
        /// assign a List before adding items, and an unassigned list is sent as null rather than
        /// empty.
        /// </summary>
        [DataMember] public System.Collections.Generic.List<string> listOfClientsPresent { get; set; }
        [DataMember] public System.Collections.Generic.List<string> listOfFamilyMembers { get; set; }
    }
}
