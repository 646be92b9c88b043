/*
 * Serializable data contract for one employee's code, name and target amount, the amount held as a
 * double.
 */
using System;
using System.Runtime.Serialization;

namespace Model
{
    [Serializable, DataContract]
    public class EmployeeTargetMaster
    {
        [DataMember] public string EmployeeCode { get; set; }
        [DataMember] public string EmployeeName { get; set; }
        [DataMember] public double TargetAmount { get; set; }
    }
}
