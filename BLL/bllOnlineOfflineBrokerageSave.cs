using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllOnlineOfflineBrokerageSave : bllBase
    {
        public bllOnlineOfflineBrokerageSave(modUser user) : base(user)
        {
        }
    

        /// <summary>Each client's brokerage for its online and for its offline trades of an exchange (clientbrokerage tables ONLINE and OFFLINE).</summary>
        public clsZipFile getSelectionDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Online Offline Brokerage");
            return ToZipFile(GetDataTable("select clientcode, clientname, exchangecode, max(brokcode) filter (where tablename = 'ONLINE') online, max(brokcode) filter (where tablename = 'OFFLINE') offline " +
                "from clientbrokerage join clientmaster using (firmnumber, clientcode) where firmnumber = :firm and tablename in ('ONLINE', 'OFFLINE') group by 1, 2, 3 order by 1, 3", Param(":firm", User.FirmNumber)));
        }
}
}
