/*
 * Holds a layout's code, its name and its footer text, all as strings.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class Liquidation
    {
        [DataMember] public string LayoutCode { get; set; }
        [DataMember] public string LayoutName { get; set; }
        [DataMember] public string Footer { get; set; }
    }
}
