/*
 * Identifies a branch by code, name and region code.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BranchMasterParam
    {
        [DataMember]
        public string BranchCode { get; set; }
        [DataMember]
        public string BranchName { get; set; }
        /// <summary>
        /// RegionCode is stored as given, and nothing here checks it against a region list.
        /// </summary>
        [DataMember]
        public string RegionCode { get; set; }
    }
}
