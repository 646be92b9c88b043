/*
 * Holds ClientFrom and ClientTo strings as two serialized data members.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modSelectioncmmon
    {
        [DataMember] public string ClientFrom { get; set; }
        [DataMember] public string ClientTo { get; set; }
    }
}
