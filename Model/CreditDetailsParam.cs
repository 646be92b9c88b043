/*
 * Serializable data contract carrying a dealer code, client code, an as-on date and a file name as
 * one request argument.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CreditDetailsParam
    {
        [DataMember] public string tcDealercode { get; set; }
        [DataMember] public string tcClientcode { get; set; }
        [DataMember] public DateTime tdAsondate { get; set; }
        [DataMember] public string tcFilename { get; set; }
    }
}
