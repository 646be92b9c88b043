using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class getFIIXLSClientDetail
    {
        /// <summary>A client's code, or a family's.</summary>
        [DataMember]
        public string Code { get; set; }
    }
}
