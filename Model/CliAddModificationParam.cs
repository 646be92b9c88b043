/*
 * One client address change: client, address type, two address lines, city, state, PIN and mobile.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CliAddModificationParam
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string AddressType { get; set; }
        [DataMember]
        public string Address1 { get; set; }
        [DataMember]
        public string Address2 { get; set; }
        [DataMember]
        public string City { get; set; }
        [DataMember]
        public string State { get; set; }
        /// <summary>
        /// PinCode and Mobile are strings, so leading zeros and symbols survive.
        /// </summary>
        [DataMember]
        public string PinCode { get; set; }
        [DataMember]
        public string Mobile { get; set; }
    }
}
