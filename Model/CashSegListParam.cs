/*
 * Carries one file name for a cash segment list request.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CashSegListParam
    {
        [DataMember] public string FileName { get; set; }
    }
}
