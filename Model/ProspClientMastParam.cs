/*
 * Holds a prospect's code, name, branch, mobile number and e-mail address; every field is a plain
 * string, so nothing here checks their format.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ProspClientMastParam
    {
        [DataMember]
        public string ProspectCode { get; set; }
        [DataMember]
        public string ProspectName { get; set; }
        [DataMember]
        public string BranchCode { get; set; }
        [DataMember]
        public string Mobile { get; set; }
        [DataMember]
        public string Email { get; set; }
    }
}
