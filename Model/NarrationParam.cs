/*
 * Pairs a narration code with its narration text.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class NarrationParam
    {
        [DataMember]
        public string NarrationCode { get; set; }
        [DataMember]
        public string Narration { get; set; }
    }
}
