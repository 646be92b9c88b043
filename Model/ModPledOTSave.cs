/*
 * Wraps a single OTP string as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class ModPledOTSave
    {
        [DataMember] public string Otp { get; set; }
    }
}
