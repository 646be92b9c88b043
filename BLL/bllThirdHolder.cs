/*
 * Reads the client's holder number 3 in the user's firm and zips the row; a null client code is
 * bound as an empty string.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllThirdHolder : bllBase
    {
        public bllThirdHolder(modUser user) : base(user)
        {
        }

        public clsZipFile getThirdholder(string tcClientCode)
        {
            return ToZipFile(GetDataTable("select clientcode, holderno, holdername, pan, dob, relation, mobile, smsalert from clientholder where firmnumber = :firm and clientcode = :code and holderno = 3",
                Param(":firm", User.FirmNumber), Param(":code", tcClientCode ?? "")));
        }
    }
}
