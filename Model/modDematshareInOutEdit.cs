/*
 * Holds a from-to date range with client code, scrip code and transaction type strings, each
 * serialized as a data member.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modDematshareInOutEdit
    {
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public string TranType { get; set; }
    }
}
