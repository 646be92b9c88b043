/*
 * Reads the current firm's clients: a paged code, name and branch listing, and one client's full
 * row with its branch name.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllMasterCreation : bllBase
    {
        public bllMasterCreation(modUser user) : base(user)
        {
        }

        /// <summary>The firm's clients by code: the one at CurrentRecord, or all; Count is how many it has.</summary>
        public clsZipFile getClientCount(int? CurrentRecord, bool AllRecords, out int Count)
        {
            // The whole firm list is fetched in code order, and PagedLoad then picks the record or
            // returns all.
            return PagedLoad(GetDataTable("select clientcode, clientname, branchcode from clientmaster where firmnumber = :firm order by clientcode",
                Param(":firm", User.FirmNumber)), CurrentRecord, AllRecords, out Count);
        }

        public clsZipFile getClientMaster(string tcClientCode)
        {
            // The left join on firm and branch code keeps a client whose branch has no master row,
            // with branchname null. A null code is sent as empty text.
            return ToZipFile(GetDataTable(@"select c.*, b.branchname from clientmaster c
                left join branchmaster b on b.firmnumber = c.firmnumber and b.branchcode = c.branchcode
                where c.firmnumber = :firm and c.clientcode = :code", Param(":firm", User.FirmNumber), Param(":code", tcClientCode ?? "")));
        }
    }
}
