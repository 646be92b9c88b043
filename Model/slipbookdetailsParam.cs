/*
 * Names a slip book by depository, book type and book number, with an integer SlipFrom to SlipTo
 * range and a client code. Unset slip numbers serialize as 0.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class slipbookdetailsParam
    {
        [DataMember]
        public string Depository { get; set; }
        [DataMember]
        public string BookType { get; set; }
        [DataMember]
        public string BookNo { get; set; }
        [DataMember]
        public int SlipFrom { get; set; }
        [DataMember]
        public int SlipTo { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
    }
}
