/*
 * Returns the read-only pages of one client's back office record, each a single query scoped to
 * the session firm and returned zipped. Most pages go through Page, which binds :firm and :code;
 * the six general option pages go through GenOption, which adds the page number. getBackOfficeI is
 * the search that finds a client by code or name. A null client code is bound as blank, which
 * matches no client on the pages that need an exact code.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    /// <summary>The back office's pages of one client, each one query over the client's rows.</summary>
    public class bllBackOffice : bllBase
    {
        public bllBackOffice(modUser user) : base(user)
        {
        }

        /// <summary>
        /// Binds only :firm and :code, so any query given to it must use exactly those two
        /// parameters.
        /// </summary>
        clsZipFile Page(string sql, string tcClientCode)
        {
            return ToZipFile(GetDataTable(sql, Param(":firm", User.FirmNumber), Param(":code", tcClientCode ?? "")));
        }

        /// <summary>
        /// Reads the clientgenoption rows of one page number, so getGenOptionIII reads page 3.
        /// </summary>
        clsZipFile GenOption(int page, string tcClientCode)
        {
            return ToZipFile(GetDataTable("select optionname, optionvalue from clientgenoption where firmnumber = :firm and clientcode = :code and page = :page order by optionname",
                Param(":firm", User.FirmNumber), Param(":code", tcClientCode ?? ""), Param(":page", page)));
        }

        /// <summary>
        /// Blank code matches every client and the name is matched case-insensitively anywhere, so
        /// both blank list all of the firm's clients.
        /// </summary>
        public clsZipFile getBackOfficeI(string tcClientCode, string tcClientName)
        {
            return ToZipFile(GetDataTable(@"select clientcode, clientname, branchcode, pan, email, isnri, nroaccount from clientmaster
                where firmnumber = :firm and (:code = '' or clientcode = :code) and upper(clientname) like '%' || upper(:name) || '%' order by clientcode",
                Param(":firm", User.FirmNumber), Param(":code", tcClientCode ?? ""), Param(":name", tcClientName ?? "")));
        }

        public clsZipFile getBackOfficeII(string tcClientCode)
        {
            // Left joins keep the client even when its branch or family is missing, with those
            // names null.
            return Page(@"select c.clientcode, c.branchcode, b.branchname, c.familycode, f.familyname, c.regioncode, c.category from clientmaster c
                left join branchmaster b on b.firmnumber = c.firmnumber and b.branchcode = c.branchcode
                left join familymaster f on f.firmnumber = c.firmnumber and f.familycode = c.familycode
                where c.firmnumber = :firm and c.clientcode = :code", tcClientCode);
        }

        public clsZipFile getBackOfficeIII(string tcClientCode)
        {
            // Default account first, then by account number.
            return Page(@"select a.bankcode, b.bankname, a.accountno, a.ifsccode, a.accounttype, a.isdefault from clientbankaccount a
                left join bankmaster b on b.firmnumber = a.firmnumber and b.bankcode = a.bankcode
                where a.firmnumber = :firm and a.clientcode = :code order by a.isdefault desc, a.accountno", tcClientCode);
        }

        public clsZipFile getBasicDataIV(string tcClientCode)
        {
            // Only DP masters of kind D are joined, so other kinds leave name and depository null.
            return Page(@"select a.dpid, d.dpname, d.depository, a.beneficiaryid from clientdpaccount a
                left join dpmaster d on d.firmnumber = a.firmnumber and d.kind = 'D' and d.dpid = a.dpid
                where a.firmnumber = :firm and a.clientcode = :code order by a.dpid, a.beneficiaryid", tcClientCode);
        }

        public clsZipFile getBrokerage(string tcClientCode)
        {
            // Each variation joins every rate row of its charge code, so one variation can give
            // several rows, one per kind, exchange and slot.
            return Page(@"select v.productcode, p.productname, v.chargetype, v.chargecode, v.fromdate, r.kind, r.exchangecode, r.brokerage, r.minbrokerage
                from brokeragevariation v left join productmaster p on p.productcode = v.productcode
                left join brokeragerate r on r.firmnumber = v.firmnumber and r.code = v.chargecode
                where v.firmnumber = :firm and v.clientcode = :code order by v.productcode, v.chargetype, r.kind, r.exchangecode, r.slot", tcClientCode);
        }

        public clsZipFile getClientStatus(string tcClientCode)
        {
            // Status and KRA fields on one page; a client without KRA rows still returns, with
            // those fields null.
            return Page(@"select c.clientcode, c.clientname, c.active, c.createddate, c.modifieddate, k.krastatus, k.fatcastatus from clientmaster c
                left join clientkra k on k.firmnumber = c.firmnumber and k.clientcode = c.clientcode
                where c.firmnumber = :firm and c.clientcode = :code", tcClientCode);
        }

        public clsZipFile getGenOptionI(string tcClientCode)
        {
            return GenOption(1, tcClientCode);
        }

        public clsZipFile getGenOptionII(string tcClientCode)
        {
            return GenOption(2, tcClientCode);
        }

        public clsZipFile getGenOptionIII(string tcClientCode)
        {
            return GenOption(3, tcClientCode);
        }

        public clsZipFile getGenOptionIV(string tcClientCode)
        {
            return GenOption(4, tcClientCode);
        }

        public clsZipFile getGenOptionV(string tcClientCode)
        {
            return GenOption(5, tcClientCode);
        }

        public clsZipFile getGenOptionVI(string tcClientCode)
        {
            return GenOption(6, tcClientCode);
        }

        /// <summary>The holders after the first.</summary>
        public clsZipFile getJointHolder(string tcClientCode)
        {
            // holderno above 1 leaves out the first holder.
            return Page("select holderno, holdername, pan, dob, relation from clientholder where firmnumber = :firm and clientcode = :code and holderno > 1 order by holderno", tcClientCode);
        }

        public clsZipFile getReferenceMaster(string tcClientCode)
        {
            return Page("select refname, refaddress, refmobile from clientreference where firmnumber = :firm and clientcode = :code order by refname", tcClientCode);
        }

        /// <summary>The holders' mobiles and SMS alerts, with the client's e-mail.</summary>
        public clsZipFile getSmsInfo(string tcClientCode)
        {
            // The inner join returns holders only when the client itself exists in clientmaster.
            return Page(@"select h.holderno, h.holdername, h.mobile, h.smsalert, c.email from clientholder h
                join clientmaster c on c.firmnumber = h.firmnumber and c.clientcode = h.clientcode
                where h.firmnumber = :firm and h.clientcode = :code order by h.holderno", tcClientCode);
        }

        public clsZipFile getUccDetails(string tcClientCode)
        {
            // KYC numbers come from clientkra and are null when it has no row for the client.
            return Page(@"select c.clientcode, c.clientname, c.pan, c.category, c.isnri, k.kycno, k.ckycno from clientmaster c
                left join clientkra k on k.firmnumber = c.firmnumber and k.clientcode = c.clientcode
                where c.firmnumber = :firm and c.clientcode = :code", tcClientCode);
        }

        public clsZipFile getUserDefine(string tcClientCode)
        {
            // Same table as getUserDefineDetailII, but other columns.
            return Page("select field1, field2, field3 from clientuserdefined where firmnumber = :firm and clientcode = :code", tcClientCode);
        }

        public clsZipFile getUserDefineDetailII(string tcClientCode)
        {
            return Page("select volumecode, brokercode from clientuserdefined where firmnumber = :firm and clientcode = :code", tcClientCode);
        }
    }
}
