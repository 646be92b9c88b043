/*
 * Holds a bank code and an int range of cheque numbers; nothing here checks that FromChequeNo does
 * not exceed ToChequeNo.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class GetChequeBookMaster
    {
        [DataMember] public string BankCode { get; set; }
        [DataMember] public int FromChequeNo { get; set; }
        [DataMember] public int ToChequeNo { get; set; }
    }
}
