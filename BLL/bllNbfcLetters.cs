/*
 * Lists every firm in multicompany, number and name, ordered by firm number, as a zipped table,
 * with no filter on the user's firm.
 */
using System;
using Model;

namespace BLL
{
    public class bllNbfcLetters : bllBase
    {
        public bllNbfcLetters(modUser user) : base(user)
        {
        }

        public clsZipFile GetFirmNumber()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany order by firmnumber"));
        }
    }
}
