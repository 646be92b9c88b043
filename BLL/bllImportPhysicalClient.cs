/*
 * Builds pipe-delimited export files of a firm's client data and imports uploaded clients into
 * clientmaster. Each export runs one parameterised query over clientmaster (joined to the bank
 * tables for the bank mapping) and passes the rows to the base class's file writer or ToZipFile.
 * The import inserts the uploaded lines straight into clientmaster. The contact and login exports
 * share the Dates fragment, so their callers must bind :all, :sd and :ed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllImportPhysicalClient : bllBase
    {
        public bllImportPhysicalClient(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Appended to queries that alias clientmaster as c. With :all = 1 the creation-date test
        /// is off; any other value keeps only clients created between :sd and :ed, both bounds
        /// inclusive. Callers bind only the date part of each bound.
        /// </summary>
        const string Dates = " and (:all = 1 or c.createddate between :sd and :ed)";

        /// <summary>The ODIN bank mapping file (tcFilename): client, ODIN bank code, account, IFSC; dormant clients only when asked, modified ones between the dates only when asked.</summary>
        public List<clsZipFile> Bankmapping(string tcFilename, string tcFirmnumber, string tcOdinResponsefile, int tnIncludedormant, string tcFormOption, DateTime tdStartdate, DateTime tdEnddate, int tnOnlymodified, int tnIgnoreprovider, int tnProductwisefile, int tnTimeselection, string tcClientcode, int tnEntireClient, int tnIgnoreSuffix)
        {
            // Inactive clients are dropped unless tnIncludedormant is 1. The modified-date window
            // applies only when tnOnlymodified is non-zero. tnEntireClient 1 takes every client,
            // otherwise only tcClientcode. The left join keeps accounts whose bank code has no
            // bankmaster row, and those rows get a null bank code.
            DataTable rows = GetDataTable(@"select c.clientcode, b.odinbankcode, a.accountno, a.ifsccode from clientbankaccount a join clientmaster c on c.firmnumber = a.firmnumber and c.clientcode = a.clientcode
 left join bankmaster b on b.firmnumber = a.firmnumber and b.bankcode = a.bankcode where a.firmnumber = :firm and (:dorm = 1 or c.active) and (:mod = 0 or c.modifieddate between :sd and :ed)
 and (:all = 1 or c.clientcode = :cl) order by 1", Param(":firm", tcFirmnumber ?? ""), Param(":dorm", tnIncludedormant), Param(":mod", tnOnlymodified), Param(":sd", tdStartdate.Date),
                Param(":ed", tdEnddate.Date), Param(":all", tnEntireClient), Param(":cl", tcClientcode ?? ""));
            // An empty result gives an empty list rather than a list holding a file.
            // BankMapping.txt is passed to SafeFileName as the fallback name.
            return rows.Rows.Count == 0 ? new List<clsZipFile>() : new List<clsZipFile> { WriteExportFile(SafeFileName(tcFilename, "BankMapping.txt"), rows, "|", false) };
        }

        /// <summary>Adds the file's "code|name|branch|email|mobile|pan" clients to the firm named tcfirmname.</summary>
        public string GetImportPhysicalClient(string tcFilename, string tcfirmname)
        {
            // Each uploaded row's f is an array addressed from 1, so f[1] is the client code and
            // f[6] the PAN. The join on firm name supplies the firm number, so an unknown firm
            // name inserts nothing. A client code that already exists for the firm is skipped by
            // on conflict do nothing instead of failing the statement.
            int rows = ExecuteNonQuery(@"insert into clientmaster (firmnumber, clientcode, clientname, branchcode, email, mobileno, pan) select m.firmnumber, u.f[1], u.f[2], u.f[3], u.f[4], u.f[5], u.f[6]
 from uploadrows(:f) u join multicompany m on m.firmname = :fn on conflict (firmnumber, clientcode) do nothing", Param(":f", FileText(tcFilename)), Param(":fn", tcfirmname ?? ""));
            // The count is the rows actually inserted. Duplicates that were skipped are not
            // counted.
            return rows + " client(s) imported";
        }

        /// <summary>The ODIN web contact file (tcContactfile) of the firm's clients, blanks filled with the defaults given.</summary>
        public clsZipFile getOdinwebcontactlist(string tcfirmnumber, string tcContactfile, string tcBlankemailaddress, string tcBlankmobilenumber, DateTime tdDateofbirth, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate)
        {
            // nullif turns an empty email or mobile into null so that coalesce can substitute the
            // given default. The date of birth is replaced only when it is null.
            DataTable rows = GetDataTable(@"select c.clientcode, c.clientname, coalesce(nullif(c.email, ''), :em) email, coalesce(nullif(c.mobileno, ''), :mo) mobileno, coalesce(c.dob, :dob) dob
 from clientmaster c where c.firmnumber = :firm" + Dates + " order by 1", Param(":em", tcBlankemailaddress ?? ""), Param(":mo", tcBlankmobilenumber ?? ""), Param(":dob", tdDateofbirth.Date),
                Param(":firm", tcfirmnumber ?? ""), Param(":all", tnEntiredate), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date));
            // Returns null, not an empty file, when no client matches.
            return rows.Rows.Count == 0 ? null : WriteExportFile(SafeFileName(tcContactfile, "OdinContact.txt"), rows, "|", false);
        }

        /// <summary>
        /// Only active clients are exported. The vendor number and login level are copied unchanged
        /// into every row.
        /// </summary>
        public clsZipFile getOdin2faexport(string tcFirmnumber, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, int tnVendornumber, int tnLoginLevel)
        {
            return ToZipFile(GetDataTable("select c.clientcode, c.pan, c.dob, :vendor vendornumber, :lvl loginlevel from clientmaster c where c.firmnumber = :firm and c.active" + Dates + " order by 1",
                Param(":vendor", tnVendornumber), Param(":lvl", tnLoginLevel), Param(":firm", tcFirmnumber ?? ""), Param(":all", tnEntiredate), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date)));
        }

        public clsZipFile getFirmforODIN()
        {
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany order by 1"));
        }
    }
}
