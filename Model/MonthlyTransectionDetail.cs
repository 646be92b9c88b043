/*
 * Carries one client's mail and identity data: the code and name, the email with its CC and BCC,
 * the family code and email, a key id, and a nested ClientDetails.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class MonthlyTransectionDetail
    {
        [DataMember] public string ClientBCC { get; set; }
        [DataMember] public string ClientCC { get; set; }
        [DataMember] public string ClientCode { get; set; }
        [DataMember] public string ClientEmail { get; set; }
        [DataMember] public string ClientName { get; set; }
        [DataMember] public string FamEmail { get; set; }
        [DataMember] public string FamilyCode { get; set; }
        [DataMember] public string KeyClientId { get; set; }
        /// <summary>
        /// The serializer writes this nested ClientDetail as well, so that type must itself
        /// serialize for this one to serialize.
        /// </summary>
        [DataMember] public ClientDetail ClientDetails { get; set; }
    }
}
