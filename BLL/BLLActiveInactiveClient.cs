/*
 * Serves the active/inactive client screen. It lists the firm's clients with a one-letter status,
 * and it hands the exchange lookup and the zipping to BLLClientFundRep under the same user.
 */
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class BLLActiveInactiveClient : bllBase
    {
        public BLLActiveInactiveClient(modUser user) : base(user)
        {
        }

        public clsZipFile getExchange()
        {
            return new BLLClientFundRep(User).getExchange();
        }

        public clsZipFile getActInactClient()
        {
            // An active client gets status 'A' and any other gets 'I', so a client whose active
            // flag is null also shows as 'I'.
            return ToZipFile(GetDataTable(@"select clientcode, clientname, pan, branchcode, segments, case when active then 'A' else 'I' end as status, modifieddate
  from clientmaster where firmnumber = :firm order by clientcode", Param(":firm", User.FirmNumber)));
        }

        public string CreateZip(List<string> lstFileName)
        {
            return new BLLClientFundRep(User).CreateZip(lstFileName);
        }
    }
}
