/*
 * Searches the user's firm's client master for a free-text filter and returns the matching
 * clients, ordered by client code.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSearchData : bllBase
    {
        public bllSearchData(modUser user) : base(user)
        {
        }

        /// <summary>The clients whose code, name, PAN or one of whose terminals holds the filter.</summary>
        public clsZipFile getSeachDetail(string lcfilter)
        {
            // The filter is trimmed, upper-cased and wrapped in % so it can match anywhere, e.g. "
            // ab " binds as "%AB%". The terminal test runs through EXISTS, so a client with
            // several matching terminals still appears once.
            return ToZipFile(GetDataTable(@"select c.clientcode, c.clientname, c.branchcode, c.pan from clientmaster c
                where c.firmnumber = :firm and (upper(c.clientcode) like :f or upper(c.clientname) like :f or upper(c.pan) like :f
                or exists (select 1 from terminalmaster t where t.firmnumber = c.firmnumber and t.clientcode = c.clientcode and upper(t.terminalcode) like :f))
                order by c.clientcode", Param(":firm", User.FirmNumber), Param(":f", "%" + (lcfilter ?? "").Trim().ToUpperInvariant() + "%")));
        }
    }
}
