using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSMS : bllBase
    {
        public bllSMS(modUser user) : base(user)
        {
        }

        public string InsertEmailLogDtls(EmailParameter _EmailParam)
        {
            ExecuteNonQuery(@"insert into emaillog (firmnumber, username, reportcode, toaddress, ccaddress, bccaddress, subject, attachmentpath, sendstatus)
values (:firm, :usr, :code, :to, :cc, :bcc, :subj, :att, :st)", Param(":firm", User.FirmNumber), Param(":usr", User.UserName), Param(":code", _EmailParam.ReportCode),
                Param(":to", _EmailParam.ToAddress), Param(":cc", _EmailParam.CcAddress), Param(":bcc", _EmailParam.BccAddress), Param(":subj", _EmailParam.Subject),
                Param(":att", _EmailParam.AttachmentPath), Param(":st", _EmailParam.SendStatus));
            return "Email log of " + _EmailParam.ReportCode + " saved";
        }
    }
}
