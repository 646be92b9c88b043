/*
 * Returns the first holder's details (holder number 1) of one firm client; a null client code is
 * searched as blank.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllfirstholder : bllBase
    {
        public bllfirstholder(modUser user) : base(user)
        {
        }

        public clsZipFile getfirstholder(string tcClientCode)
        {
            return ToZipFile(GetDataTable("select clientcode, holderno, holdername, pan, dob, relation, mobile, smsalert from clientholder where firmnumber = :firm and clientcode = :code and holderno = 1",
                Param(":firm", User.FirmNumber), Param(":code", tcClientCode ?? "")));
        }
    }
}
