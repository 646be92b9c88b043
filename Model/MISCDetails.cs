/*
 * Holds two flags, IsBank and IsDp, and each is false unless set.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class MISCDetails
    {
        [DataMember] public bool IsBank { get; set; }
        [DataMember] public bool IsDp { get; set; }
    }
}
