/*
 * Pairs a DDATE string with a double NVALUE. The date stays text and is never parsed here.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class modChartDataSL
    {
        [DataMember] public string DDATE { get; set; }
        [DataMember] public double NVALUE { get; set; }
    }
}
