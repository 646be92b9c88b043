/*
 * Carries a client code and branch code together with one document's ID, name and raw image bytes.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getClientListCrietria
    {
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string BranchCode { get; set; }
        [DataMember]
        public string DocumentID { get; set; }
        [DataMember]
        public string DocumentName { get; set; }
        /// <summary>
        /// DataContractSerializer writes these bytes as one base64 string, which is about a third
        /// larger than the raw data.
        /// </summary>
        [DataMember]
        public byte[] Image { get; set; }
    }
}
