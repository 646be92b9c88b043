/*
 * Holds a user's theme, font name and integer font size, which is 0 when unset.
 */
using System;
using System.Runtime.Serialization;

namespace Model.Login
{
    [Serializable, DataContract]
    public class modUserConfig
    {
        [DataMember] public string Theme { get; set; }
        [DataMember] public string FontName { get; set; }
        [DataMember] public int FontSize { get; set; }
    }
}
