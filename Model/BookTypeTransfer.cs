/*
 * Pairs a scrip code with a book type for a transfer.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BookTypeTransfer
    {
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public string BookType { get; set; }
    }
}
