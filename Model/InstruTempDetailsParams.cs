/*
 * Carries one template detail row as plain strings: the template code, a code, a buy/sell side and
 * a UserAction.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class InstruTempDetailsParams
    {
        [DataMember]
        public string TemplateCode { get; set; }
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string BuySell { get; set; }
        [DataMember]
        public string UserAction { get; set; }
    }
}
