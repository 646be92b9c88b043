/*
 * Reads the KRA agency codes and descriptions from the shared lookup table; they are not limited
 * to the login's firm.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllKRADetails : bllBase
    {
        public bllKRADetails(modUser user) : base(user)
        {
        }

        /// <summary>The KRA agencies.</summary>
        public clsZipFile getKRALookup()
        {
            return ToZipFile(GetDataTable("select code, description from kralookup where lookuptype = 'KRA' order by code"));
        }
    }
}
