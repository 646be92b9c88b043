/*
 * Lists three view kinds; DataContract serialization writes each one by its member name.
 */
using System.Runtime.Serialization;

namespace Model
{
    [DataContract]
    public enum FormTypeName
    {
        [EnumMember] BillView,
        [EnumMember] LedgerView,
        [EnumMember] DematView
    }
}
