/*
 * Wraps a single branch code as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModAutoBrTransTransfer
    {
        [DataMember] public string BranchCode { get; set; }
    }
}
