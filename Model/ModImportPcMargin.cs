/*
 * Carries one margin row: the exchange code, the client's code and name, and a decimal MARGIN
 * amount.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModImportPcMargin
    {
        [DataMember] public string EXCHANGECODE { get; set; }
        [DataMember] public string CLIENTCODE { get; set; }
        [DataMember] public string CLIENTNAME { get; set; }
        [DataMember] public decimal MARGIN { get; set; }
    }
}
