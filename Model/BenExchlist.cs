/*
 * Pairs an exchange code with a Selected flag for a pick list.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class BenExchlist
    {
        [DataMember] public string ExchangeCode { get; set; }
        /// <summary>
        /// Selected defaults to false.
        /// </summary>
        [DataMember] public bool Selected { get; set; }
    }
}
