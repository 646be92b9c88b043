/*
 * Holds a product with an integer ProductCode, a name and an option type string.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class GetProductMaster
    {
        [DataMember] public int ProductCode { get; set; }
        [DataMember] public string ProductName { get; set; }
        [DataMember] public string OptionType { get; set; }
    }
}
