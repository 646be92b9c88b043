/*
 * Holds a firm number, registration number and date, and remarks; RegistrationDate defaults to
 * DateTime.MinValue when omitted.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class RakshakActSC
    {
        [DataMember] public string FirmNumber { get; set; }
        [DataMember] public string RegistrationNo { get; set; }
        [DataMember] public DateTime RegistrationDate { get; set; }
        [DataMember] public string Remarks { get; set; }
    }
}
