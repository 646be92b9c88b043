using System.Runtime.Serialization;

namespace Model
{
    /// <summary>Where a one-time password is sent.</summary>
    [DataContract]
    public enum OtpMedium
    {
        [EnumMember] Email,
        [EnumMember] SMS
    }
}
