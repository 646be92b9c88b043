/*
 * Carries an as-on date, a depository id, a scrip code and a file name; the strings stay null
 * unless set.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class PoolDetailsparam
    {
        [DataMember] public DateTime AsOnDate { get; set; }
        [DataMember] public string DpId { get; set; }
        [DataMember] public string ScripCode { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
