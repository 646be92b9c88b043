/*
 * Holds EXCHANGECODE, BOOKTYPECODE, OPERATION, COPERATION, CSEGMENTPERMITTED and FILENAME strings.
 * With no Name settings, these upper-case property names are the serialized element names.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getExchangemaster
    {
        [DataMember] public string EXCHANGECODE { get; set; }
        [DataMember] public string BOOKTYPECODE { get; set; }
        [DataMember] public string OPERATION { get; set; }
        [DataMember] public string COPERATION { get; set; }
        [DataMember] public string CSEGMENTPERMITTED { get; set; }
        [DataMember] public string FILENAME { get; set; }
    }
}
