/*
 * Holds only a from date and a to date. Both are non-nullable, so unset ones serialize as
 * DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modMakerCheckerClearanceparam
    {
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
    }
}
