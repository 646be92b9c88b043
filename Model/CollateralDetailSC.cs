/*
 * Serializable data contract for one collateral row: two DateTime fields, five strings and three
 * doubles, all exposed as plain [DataMember] properties with their upper-case names as they stand.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class CollateralDetailSC
    {
        /// <summary>
        /// DateTime is a value type, so an unset date is sent as DateTime.MinValue rather than
        /// being absent.
        /// </summary>
        [DataMember] public DateTime DCOLRECDATE { get; set; }
        [DataMember] public string COOWNCODE { get; set; }
        [DataMember] public string FIBSACCT { get; set; }
        [DataMember] public string CSCRIPCODE { get; set; }
        [DataMember] public string CSCRIPNAME { get; set; }
        [DataMember] public double NQUANTITY { get; set; }
        [DataMember] public double NHAIRCUT { get; set; }
        [DataMember] public DateTime DEXPIRYDATE { get; set; }
        [DataMember] public double NESTVALUE { get; set; }
        [DataMember] public string CCOLLATERALREMARKS { get; set; }
    }
}
