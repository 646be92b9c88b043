/*
 * Holds a reference's code and name with a city, a state code and a mobile number, each typed as a
 * string and serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getReferenceMaster
    {
        [DataMember] public string ReferenceCode { get; set; }
        [DataMember] public string ReferenceName { get; set; }
        [DataMember] public string City { get; set; }
        [DataMember] public string StateCode { get; set; }
        [DataMember] public string Mobile { get; set; }
    }
}
