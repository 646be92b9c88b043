/*
 * Carries the single integer UkUs, which is 0 when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class Permissions
    {
        [DataMember] public int UkUs { get; set; }
    }
}
