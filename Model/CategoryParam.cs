/*
 * Identifies a category by option type, code and name.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CategoryParam
    {
        [DataMember]
        public string OptionType { get; set; }
        [DataMember]
        public string CategoryCode { get; set; }
        [DataMember]
        public string CategoryName { get; set; }
    }
}
