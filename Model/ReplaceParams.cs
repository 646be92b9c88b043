/*
 * Carries one string value for each of a set of named fields, dates such as NextDate and
 * TransactionDate included, so no date parsing happens here. With no Name or Order on any
 * DataMember, DataContractSerializer writes the members in alphabetical order under their property
 * names.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ReplaceParams
    {
        [DataMember] public string BookType { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ClientName { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Exchange { get; set; }
        [DataMember] public string FamilyCode { get; set; }
        [DataMember] public string FamilyName { get; set; }
        [DataMember] public string Fax { get; set; }
        [DataMember] public string NextDate { get; set; }
        [DataMember] public string Segment { get; set; }
        [DataMember] public string Settlement { get; set; }
        [DataMember] public string Telephone { get; set; }
        [DataMember] public string TransactionDate { get; set; }
        [DataMember] public string UnderScore { get; set; }
    }
}
