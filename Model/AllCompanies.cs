using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class AllCompanies
    {
        /// <summary>
        /// Holds one firm's number and name, matching the firmnumber and firmname pair read by firm
        /// lists.
        /// </summary>
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string FirmName { get; set; }
    }
}
