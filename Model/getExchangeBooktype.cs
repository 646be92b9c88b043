/*
 * Ties a group's code and name to an exchange code and a book type. All four properties are
 * serialized strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getExchangeBooktype
    {
        [DataMember] public string GroupCode { get; set; }
        [DataMember] public string GroupName { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public string BookType { get; set; }
    }
}
