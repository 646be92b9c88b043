/*
 * Holds a from date and a to date, in the Model.TransactionModel namespace rather than Model.
 */
using System;
using System.Runtime.Serialization;

namespace Model.TransactionModel
{
    [Serializable, DataContract]
    public class MannualBankRecoParam
    {
        [DataMember] public DateTime FromDate { get; set; }
        [DataMember] public DateTime ToDate { get; set; }
    }
}
