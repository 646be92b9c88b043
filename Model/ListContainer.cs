/*
 * Wraps a byte array, which DataContract XML writes as base64.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ListContainer
    {
        [DataMember] public byte[] ListItem { get; set; }
    }
}
