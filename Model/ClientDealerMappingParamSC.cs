/*
 * Filters client dealer mappings by firm, dealer, client, an active-only flag and a date range,
 * and names an output file.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ClientDealerMappingParamSC
    {
        [DataMember] public string FirmFilter { get; set; }
        [DataMember] public string DealerCode { get; set; }
        [DataMember] public string ClientCode { get; set; }
        /// <summary>
        /// OnlyActive defaults to false, so inactive mappings are included unless it is set.
        /// </summary>
        [DataMember] public bool OnlyActive { get; set; }
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
        [DataMember] public string FileName { get; set; }
    }
}
