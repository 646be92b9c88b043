/*
 * Carries an exchange code, an integer settlement number and a scrip code.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ScripWiseDematDetailsparam
    {
        [DataMember] public string ExchangeCode { get; set; }
        [DataMember] public int SettlementNo { get; set; }
        [DataMember] public string ScripCode { get; set; }
    }
}
