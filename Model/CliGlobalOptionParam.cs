/*
 * Sets one named option value for a client.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CliGlobalOptionParam
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string OptionName { get; set; }
        /// <summary>
        /// OptionValue is always a string, whatever type the option holds.
        /// </summary>
        [DataMember]
        public string OptionValue { get; set; }
    }
}
