/*
 * Maintains the firm's employer list. ExProcEmpMast adds, changes or deletes one employer through
 * SaveByAction, by the user action. getEmployer returns the list only when the user's role buttons
 * grant the right for the requested action.
 */
using System.Linq;
using Model;

namespace BLL
{
    public class bllEmployerMaster : bllBase
    {
        public bllEmployerMaster(modUser user) : base(user)
        {
        }

        public string ExProcEmpMast(EmployerParam vGetProcEmpParam, string UserAction)
        {
            var o = vGetProcEmpParam;
            // Because the insert ends in on conflict do nothing, adding a code that exists already
            // leaves its row unchanged.
            return SaveByAction("Employer " + o.EmployerCode, UserAction,
                "insert into employermaster values (:firm, :code, :name, :addr) on conflict do nothing",
                "update employermaster set employername = :name, address = :addr where firmnumber = :firm and employercode = :code",
                "delete from employermaster where firmnumber = :firm and employercode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", o.EmployerCode), Param(":name", o.EmployerName), Param(":addr", o.Address));
        }

        /// <summary>The employers, for the action the user asks to take (tcUseraction: add, change, delete, else view); none when the user's rights don't allow it.</summary>
        public clsZipFile getEmployer(out string[] RoleButton, string tcUseraction)
        {
            RoleButton = RoleButtons("Employer Master");
            // The action character indexes the button names through " AED": a space gives View,
            // 'A' Add, 'E' Edit and 'D' Delete, and the list is returned only if RoleButton holds
            // that name.
            if (!RoleButton.Contains(new[] { "View", "Add", "Edit", "Delete" }[" AED".IndexOf(UserActionOf(tcUseraction))]))
                return null;
            return ToZipFile(GetDataTable("select employercode, employername, address from employermaster where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }
    }
}
