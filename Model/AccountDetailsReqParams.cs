/*
 * Carries a single search string as a serializable request parameter.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class AccountDetailsReqParams
    {
        /// <summary>
        /// Only members marked DataMember are serialized under DataContract, so this is the whole
        /// payload.
        /// </summary>
        [DataMember] public string SearchString { get; set; }
    }
}
