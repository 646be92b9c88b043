/*
 * One client's contract mailing row: family, contact and country details, contract number, book
 * type, exchange, format and send flags.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ClientDetail
    {
        /// <summary>
        /// DataMember keeps the property name as the wire name, so "CLientCode" is case-sensitive
        /// in the serialized form.
        /// </summary>
        [DataMember] public string CLientCode { get; set; }
        [DataMember] public string Clientname { get; set; }
        [DataMember] public string Segment { get; set; }
        [DataMember] public string FamilyCode { get; set; }
        [DataMember] public string FamilyName { get; set; }
        [DataMember] public string FamilyGrp { get; set; }
        /// <summary>
        /// FamEmail and ClientEmail are kept separately, alongside ClientCC and ClientBCC.
        /// </summary>
        [DataMember] public string FamEmail { get; set; }
        [DataMember] public string ClientEmail { get; set; }
        [DataMember] public string ClientBCC { get; set; }
        [DataMember] public string ClientCC { get; set; }
        [DataMember] public string FamilyCountry { get; set; }
        [DataMember] public string ClientCountry { get; set; }
        [DataMember] public string ContractNo { get; set; }
        [DataMember] public string Booktype { get; set; }
        [DataMember] public string Exchange { get; set; }
        [DataMember] public string FormatNo { get; set; }
        /// <summary>
        /// toSend and IsSent are separate flags, and both start false.
        /// </summary>
        [DataMember] public bool toSend { get; set; }
        [DataMember] public bool IsSent { get; set; }
        /// <summary>
        /// IsFamilyFormat sits beside FormatNo, and nothing here links the two.
        /// </summary>
        [DataMember] public bool IsFamilyFormat { get; set; }
    }
}
