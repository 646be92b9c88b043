/*
 * Serializable data contract keying a lookup by client code, scrip code, transaction date and a
 * TranType string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DematshareInOutEditDet
    {
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public DateTime TransDate { get; set; }
        [DataMember] public string TranType { get; set; }
    }
}
