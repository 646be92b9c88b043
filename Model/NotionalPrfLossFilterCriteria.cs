/*
 * Holds the filter criteria for a notional profit-and-loss query. Since no DataMember sets a Name,
 * DataContractSerializer writes each value under its property name as written, so renaming a
 * property changes the contract. The int and bool fields fall back to 0 and false when a sender
 * omits them.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class NotionalPrfLossFilterCriteria
    {
        /// <summary>
        /// Serialized as the FormTypeName type, so that type must be serializable too.
        /// </summary>
        [DataMember] public FormTypeName FormType { get; set; }
        [DataMember] public string OperatorCriteria { get; set; }
        [DataMember] public string OOWNCODE { get; set; }
        [DataMember] public int EntireAccounts { get; set; }
        [DataMember] public string CashString { get; set; }
        [DataMember] public string FoString { get; set; }
        [DataMember] public bool tlIncludebf { get; set; }
        [DataMember] public bool tlOptionsatprevclose { get; set; }
        [DataMember] public int StockExchangeCode { get; set; }
        [DataMember] public string tcStartclientcode { get; set; }
        [DataMember] public string tcEndclientcode { get; set; }
        [DataMember] public string tcStartclientname { get; set; }
        [DataMember] public string tcEndclientname { get; set; }
    }
}
