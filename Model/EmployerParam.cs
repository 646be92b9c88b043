/*
 * Serializable data contract holding an employer's code, name and address as plain strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class EmployerParam
    {
        [DataMember]
        public string EmployerCode { get; set; }
        [DataMember]
        public string EmployerName { get; set; }
        [DataMember]
        public string Address { get; set; }
    }
}
