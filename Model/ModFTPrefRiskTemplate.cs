/*
 * Pairs a template's code and name with its ConcateString, and all three are strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModFTPrefRiskTemplate
    {
        [DataMember]
        public string TemplateCode { get; set; }
        [DataMember]
        public string TemplateName { get; set; }
        /// <summary>The template's risk preferences in one string.</summary>
        [DataMember]
        public string ConcateString { get; set; }
    }
}
