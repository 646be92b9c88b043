/*
 * Serializable data contract holding one template row: its code, name and exchange code plus two
 * decimal brokerage figures.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ClientSpecificTemplateMasterSC
    {
        [DataMember] public string TemplateCode { get; set; }
        [DataMember] public string TemplateName { get; set; }
        [DataMember] public string ExchangeCode { get; set; }
        /// <summary>
        /// Decimal keeps base-ten percentages exact through serialization instead of rounding them
        /// as binary floating point would.
        /// </summary>
        [DataMember] public decimal BrokeragePerc { get; set; }
        [DataMember] public decimal MinBrokerage { get; set; }
    }
}
