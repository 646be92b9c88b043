/*
 * Holds an integer entry ID with a return date and a return code, each serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modChqRetDetails
    {
        [DataMember] public int EntryId { get; set; }
        [DataMember] public DateTime ReturnDate { get; set; }
        [DataMember] public string ReturnCode { get; set; }
    }
}
