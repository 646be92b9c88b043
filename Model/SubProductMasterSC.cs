/*
 * Holds a sub-product's code and name under an integer product code.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class SubProductMasterSC
    {
        [DataMember] public int ProductCode { get; set; }
        [DataMember] public string SubProductCode { get; set; }
        [DataMember] public string SubProductName { get; set; }
    }
}
