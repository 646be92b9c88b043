/*
 * Reads a client's KYC registration details, and the lookup codes of type 'ADDL'.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllAdditionalInform : bllBase
    {
        public bllAdditionalInform(modUser user) : base(user)
        {
        }

        /// <summary>The client's KRA, central KYC and FATCA details, with its PAN.</summary>
        public clsZipFile getAdditionalInformation(string tcClientCode)
        {
            // A KRA row with no clientmaster row is dropped. An agency missing from the 'KRA'
            // lookup leaves agencyname null. A null client code is bound as ''.
            return ToZipFile(GetDataTable(@"select k.clientcode, c.clientname, c.pan, k.kraagency, a.description agencyname, k.krastatus, k.kycno, k.ckycno, k.fatcastatus
                from clientkra k join clientmaster c on c.firmnumber = k.firmnumber and c.clientcode = k.clientcode
                left join kralookup a on a.lookuptype = 'KRA' and a.code = k.kraagency
                where k.firmnumber = :firm and k.clientcode = :code", Param(":firm", User.FirmNumber), Param(":code", tcClientCode ?? "")));
        }

        public clsZipFile getKRAAdditionalGrid()
        {
            // This lookup is not filtered by firm.
            return ToZipFile(GetDataTable("select code, description from kralookup where lookuptype = 'ADDL' order by code"));
        }
    }
}
