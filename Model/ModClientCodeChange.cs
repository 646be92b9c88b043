/*
 * Pairs an old client code with the new code that replaces it.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModClientCodeChange
    {
        [DataMember]
        public string OldClientCode { get; set; }
        [DataMember]
        public string NewClientCode { get; set; }
    }
}
