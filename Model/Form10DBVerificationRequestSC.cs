/*
 * Holds the search criteria for a verification request: a date range from dtStartDate to
 * dtEndDate, an option name, a firm number and the int flag intIgnoreFirmNumber.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class Form10DBVerificationRequestSC
    {
        [DataMember] public DateTime dtStartDate { get; set; }
        [DataMember] public DateTime dtEndDate { get; set; }
        [DataMember] public string strOptionName { get; set; }
        [DataMember] public string strFirmNumber { get; set; }
        [DataMember] public int intIgnoreFirmNumber { get; set; }
    }
}
