/*
 * Stores and lists the firm's user-defined SMS message texts, grouped by option type.
 */
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllSMSuseddefinedmesseage : bllBase
    {
        public bllSMSuseddefinedmesseage(modUser user) : base(user)
        {
        }

        /// <summary>Puts the messages of the uploaded file (one a line: message code|text) in place of the option type's messages.</summary>
        public string SMSuseddefinedSave(string SaveFileName, string OptTyp)
        {
            List<string[]> lines = ReadUpload(SaveFileName);
            // All of the option type's messages are deleted before the file is inserted, so codes
            // absent from the file disappear. The upsert matters only when the file repeats a
            // code, and then the last line wins.
            ExecuteNonQuery("delete from smsmessage where firmnumber = :firm and optiontype = :opt", Param(":firm", User?.FirmNumber), Param(":opt", OptTyp));
            // A line holding only a code gets an empty message.
            foreach (string[] field in lines)
                ExecuteNonQuery("insert into smsmessage values (:firm, :opt, :code, :msg) on conflict (firmnumber, optiontype, messagecode) do update set message = :msg",
                    Param(":firm", User?.FirmNumber), Param(":opt", OptTyp), Param(":code", field[0].Trim()), Param(":msg", field.Length > 1 ? field[1].Trim() : ""));
            // The count is of lines read, not of rows written.
            return lines.Count + " message(s) saved for " + OptTyp;
        }

        public clsZipFile getSMSUseddefinedmessage(string OptionTyp)
        {
            return ToZipFile(GetDataTable("select messagecode, message from smsmessage where firmnumber = :firm and optiontype = :opt order by 1",
                Param(":firm", User?.FirmNumber), Param(":opt", OptionTyp ?? "")));
        }
    }
}
