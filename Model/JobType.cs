/*
 * Names nine job kinds. Serialization writes the member names, but each int value follows
 * declaration order, so inserting a member shifts the ints of the ones after it.
 */
using System.Runtime.Serialization;

namespace Model
{
    [DataContract]
    public enum JobType
    {
        [EnumMember] Statement,
        [EnumMember] ContractNote,
        [EnumMember] Report,
        [EnumMember] Standard,
        [EnumMember] TradeTransactionSummary,
        [EnumMember] UkUsReport,
        [EnumMember] CompliancReport,
        [EnumMember] OrderSummary,
        [EnumMember] TransectionReport
    }
}
