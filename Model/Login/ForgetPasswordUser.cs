/*
 * Carries a user's id, name and contact details as strings, in the Model.Login namespace.
 */
using System;
using System.Runtime.Serialization;

namespace Model.Login
{
    [Serializable, DataContract]
    public class ForgetPasswordUser
    {
        [DataMember] public string UserID { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string EmailID { get; set; }
        [DataMember] public string MobileNo { get; set; }
    }
}
