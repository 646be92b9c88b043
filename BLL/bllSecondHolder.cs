/*
 * Reads the second holder (holderno 2) of one client in the user's firm.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSecondHolder : bllBase
    {
        public bllSecondHolder(modUser user) : base(user)
        {
        }

        public clsZipFile getsecondholder(string tcClientCode)
        {
            // A null client code is bound as '' instead of null.
            return ToZipFile(GetDataTable("select clientcode, holderno, holdername, pan, dob, relation, mobile, smsalert from clientholder where firmnumber = :firm and clientcode = :code and holderno = 2",
                Param(":firm", User.FirmNumber), Param(":code", tcClientCode ?? "")));
        }
    }
}
