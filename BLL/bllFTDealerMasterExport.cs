/*
 * Reports clients with their dealers and writes dealer-mapping files. Mapping wraps a filtered
 * client/dealer CTE named m and appends the caller's SQL, which getDealerclmapping,
 * ExportClientAsianFiles and getBTSTDetails use. getFTDelMastExport builds its own client/dealer
 * join with many flag filters. Files go through bllMaxPosLmt.Files, and firm lists come from
 * bllMaxPosLmt.Firms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllFTDealerMasterExport : bllBase
    {
        public bllFTDealerMasterExport(modUser user) : base(user)
        {
        }

        /// <summary>sql over m, the clients mapped (code starting with ClientCode) with their dealer.</summary>
        DataTable Mapping(ClientDealerMappingParamSC p, string sql = "select * from m order by 1, 2")
        {
            // The left join keeps clients without a dealer, with null dealer columns. An empty
            // dealer matches all dealers, the client code is a prefix match, and OnlyActive false
            // keeps inactive clients. :sd and :ed are always bound but used only by appended SQL
            // such as the BTST query.
            return GetDataTable(@"with m as (select clientcode, clientname, dealercode, dealername, c.mobileno, firmnumber from clientmaster c left join dealermaster d using (firmnumber, dealercode)
 where firmnumber = any(string_to_array(:firms, ',')) and :dealer in ('', dealercode) and clientcode like :client || '%' and (active or not :act)) " + sql,
                Param(":firms", bllMaxPosLmt.Firms(User, p.FirmFilter)), Param(":dealer", p.DealerCode ?? ""), Param(":client", p.ClientCode ?? ""), Param(":act", p.OnlyActive),
                Param(":sd", p.FromDate.Date), Param(":ed", p.ToDate.Date));
        }

        /// <summary>The firm's dealers (lcOption DEALER) or branches (BRANCH).</summary>
        public clsZipFile getMasterDetails(string lcOption)
        {
            // The option is compared case-insensitively; any value other than DEALER or BRANCH
            // returns no rows.
            return ToZipFile(GetDataTable(@"select dealercode code, dealername from dealermaster where firmnumber = :firm and upper(:opt) = 'DEALER'
 union all select branchcode, branchname from branchmaster where firmnumber = :firm and upper(:opt) = 'BRANCH' order by 1", Param(":firm", User.FirmNumber), Param(":opt", lcOption ?? "")));
        }

        public clsZipFile GetFTDealerMasters()
        {
            // count(clientcode) ignores the nulls from the left join, so a dealer with no clients
            // shows 0.
            return ToZipFile(GetDataTable(@"select dealercode, dealername, d.branchcode, count(clientcode) clients from dealermaster d left join clientmaster c using (firmnumber, dealercode)
 where firmnumber = :firm group by 1, 2, 3 order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Each client with its dealer, also every dealer of its branch (tnMapclientacrossdealers 1) and of HO (tnDealerHomapping 1).</summary>
        public clsZipFile getFTDelMastExport(int tnEntireclients, string tcClientcode, int tnIgnoreInternetclients, int tnTimeselection, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, string tcFilename, DateTime tdTodaydate, int tnExportactiveclients, int tnMapclientacrossdealers, string tcExportdatafor, string tcFirmfilter, int tnCntDealermapping, int tnIgnoreprovider, int tnDealerHomapping, string OptionTyp, int tnOnlyFileexport, string tcVersionnumber, int tnOnlymodified, int tncodefilter, int tnFTAPi)
        {
            // A client yields one row for every dealer that matches the join. With :across 1, that
            // includes each dealer in its branch, and with :ho 1 each HO dealer. When both the
            // time and modified flags are 0, there is no date filter. With modified 1 only
            // modifieddate counts; otherwise modifieddate falls back to createddate.
            DataTable rows = GetDataTable(@"select clientcode, clientname, d.dealercode, dealername, c.branchcode from clientmaster c join dealermaster d on d.firmnumber = c.firmnumber
 and (d.dealercode = c.dealercode or :across = 1 and d.branchcode = c.branchcode or :ho = 1 and d.branchcode = 'HO') where c.firmnumber = any(string_to_array(:firms, ','))
 and (:all = 1 or clientcode = any(string_to_array(:cl, ','))) and (:inet = 0 or not onlineclient) and (:act = 0 or active) and (:seg = '' or :seg = any(string_to_array(segments, ',')))
 and (:prov = 0 or stpprovider is null) and (:time = 0 and :mod = 0 or case when :mod = 1 then modifieddate else coalesce(modifieddate, createddate) end between :sd and :ed) order by 1, 3",
                Param(":across", tnMapclientacrossdealers), Param(":ho", tnDealerHomapping), Param(":firms", bllMaxPosLmt.Firms(User, tcFirmfilter)), Param(":all", tnEntireclients),
                Param(":cl", bllTransactionDeletion.Keys(tcClientcode)), Param(":inet", tnIgnoreInternetclients), Param(":act", tnExportactiveclients), Param(":seg", tcExportdatafor ?? ""),
                Param(":prov", tnIgnoreprovider), Param(":time", tnTimeselection), Param(":mod", tnOnlymodified), Param(":sd", tdStartdate.Date), Param(":ed", tdEnddate.Date));
            // Only the first file from Files is used. A null tcFilename defaults to
            // DealerMaster_yyyyMMdd.txt for today's date.
            clsZipFile file = bllMaxPosLmt.Files(rows, -1, tcFilename ?? "DealerMaster_" + tdTodaydate.ToString("yyyyMMdd") + ".txt").FirstOrDefault();
            // The file is written either way; tnOnlyFileexport 1 returns it in place of the zipped
            // rows.
            return tnOnlyFileexport == 1 ? file : ToZipFile(rows);
        }

        public clsZipFile GetDealerclmapping(ClientDealerMappingParamSC mMappingParamSC)
        {
            return ToZipFile(Mapping(mMappingParamSC));
        }

        public clsZipFile ExportClientAsianFiles(ClientDealerMappingParamSC mMappingParamSC)
        {
            // Writes the mapped clients to a file, named AsianClients.txt when FileName is null,
            // and returns only the first file.
            return bllMaxPosLmt.Files(Mapping(mMappingParamSC), -1, mMappingParamSC.FileName ?? "AsianClients.txt").FirstOrDefault();
        }

        /// <summary>The mapped clients' net bought quantity per scrip over the dates, a file an exchange.</summary>
        public List<clsZipFile> getBTSTDetails(ClientDealerMappingParamSC mMappingParamSC)
        {
            // Sums each mapped client's trade quantity per exchange, dealer and scrip between the
            // dates, keeping only net purchases (sum > 0). Files receives the pattern
            // BTST_{0}.txt.
            return bllMaxPosLmt.Files(Mapping(mMappingParamSC, @"select exchangecode, clientcode, dealercode, scripcode, sum(quantity) from m join trades using (firmnumber, clientcode)
 where tradedate between :sd and :ed group by 1, 2, 3, 4 having sum(quantity) > 0 order by 1, 2, 4"), 0, "BTST_{0}.txt");
        }
    }
}
