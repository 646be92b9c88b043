/*
 * Serializable data contract for a certificate number with a FromNo to ToNo range held as longs.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class DistinctiveNumbrs
    {
        [DataMember] public string CertificateNo { get; set; }
        [DataMember] public long FromNo { get; set; }
        [DataMember] public long ToNo { get; set; }
    }
}
