/*
 * Maps an operator to the branches they may use.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BranchOperatorProfileParam
    {
        /// <summary>
        /// Operator is the key, and BranchCodes holds that operator's branch list.
        /// </summary>
        [DataMember] public string Operator { get; set; }
        /// <summary>The operator's branch codes, comma-separated.</summary>
        [DataMember] public string BranchCodes { get; set; }
    }
}
