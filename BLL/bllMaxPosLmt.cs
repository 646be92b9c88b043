/*
 * Uploads per-client position limits and builds mobile-trading client exports. Both export methods
 * call Clients, which selects the clients and can mark them online in the same statement. They
 * then pass the rows to Files, which splits them into pipe-separated files. Firms turns a
 * comma-style firm filter into the list that the export query splits. Files and Firms are internal
 * static helpers that other classes also call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllMaxPosLmt : bllBase
    {
        public bllMaxPosLmt(modUser user) : base(user)
        {
        }

        /// <summary>
        /// A blank filter falls back to the user's own firm. Any other filter goes through
        /// bllTransactionDeletion.Keys, and the SQL splits that result on commas.
        /// </summary>
        internal static string Firms(modUser user, string filter)
        {
            return string.IsNullOrWhiteSpace(filter) ? user.FirmNumber : bllTransactionDeletion.Keys(filter);
        }

        /// <summary>The rows '|'-separated, one file a value of column by (one in all for -1) named name with {0} the value.</summary>
        internal static List<clsZipFile> Files(DataTable rows, int by, string name)
        {
            // A negative by gives every row the key "", so all rows land in one group and one
            // file. Otherwise there is one group per distinct value of column by. For example, by
            // 0 over firms A, A, B gives two files, named with {0} replaced by A and by B.
            return rows.Rows.Cast<DataRow>().GroupBy(r => by < 0 ? "" : r[by].ToString()).Select(g =>
            {
                // Clone copies only the schema, so each part starts empty and holds just its own
                // group's rows.
                DataTable part = rows.Clone();
                foreach (DataRow r in g)
                    part.ImportRow(r);
                return WriteExportFile(SafeFileName(name.Replace("{0}", g.Key), "export.txt"), part, "|", false);
            }).ToList();
        }

        /// <summary>Lines "client|exchange|limit".</summary>
        public string TransferMaxPosLmt(string tcFileName, string tcFirm, int tnValuebased)
        {
            // Each upload row becomes one limit. The inner join drops lines whose client code is
            // not in that firm's clientmaster. An existing firm/client/exchange limit is
            // overwritten, and :vb = 1 stores valuebased as a boolean.
            return ExecuteNonQuery(@"insert into maxposlimit select c.firmnumber, c.clientcode, f[2], :vb = 1, cast(f[3] as numeric) from uploadrows(:f) join clientmaster c on c.firmnumber = :firm and c.clientcode = f[1]
 on conflict (firmnumber, clientcode, exchangecode) do update set valuebased = excluded.valuebased, poslimit = excluded.poslimit",
                Param(":f", FileText(tcFileName)), Param(":firm", string.IsNullOrWhiteSpace(tcFirm) ? User.FirmNumber : tcFirm), Param(":vb", tnValuebased)) + " limit(s) transferred";
        }

        /// <summary>Clients with a mobile number, created or modified over the dates; marked online with convert 1.</summary>
        DataTable Clients(FTMobileTrading p, string firms, int entire, DateTime from, DateTime to, int convert, int modified)
        {
            // The update and its returning clause both select and mark the clients: onlineclient
            // is OR'd with :conv, so convert 1 sets it and 0 leaves it unchanged. With entire 1
            // and modified 0 there is no date filter. With modified 1 only modifieddate is tested,
            // so a never-modified client drops out. Otherwise coalesce(modifieddate, createddate)
            // must fall between the dates.
            return GetDataTable(@"with u as (update clientmaster c set onlineclient = onlineclient or :conv = 1 where firmnumber = any(string_to_array(:firms, ',')) and mobileno is not null
 and (:br = '' or branchcode = :br) and (:all = 1 and :mod = 0 or case when :mod = 1 then modifieddate else coalesce(modifieddate, createddate) end between :sd and :ed)
 returning firmnumber, clientcode, clientname, mobileno, dealercode) select * from u order by 1, 2", Param(":conv", convert), Param(":firms", Firms(User, firms)),
                Param(":br", p?.BranchCode ?? ""), Param(":all", entire), Param(":mod", modified), Param(":sd", from.Date), Param(":ed", to.Date));
        }

        public clsZipFile FTMobileTrading(FTMobileTrading _Ftmobiletrading, string tcFirmfilter, out clsZipFile lozip, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcVersioncontrol, int tnConverttoonline, int tnOnlymodified)
        {
            DataTable rows = Clients(_Ftmobiletrading, tcFirmfilter, tnEntiredate, tdStartdate, tdEnddate, tnConverttoonline, tnOnlymodified);
            // With no rows there are no groups, so FirstOrDefault leaves lozip null.
            lozip = Files(rows, -1, _Ftmobiletrading?.FileName ?? "MobileTrading.txt").FirstOrDefault();
            return ToZipFile(rows);
        }

        public List<clsZipFile> Offlinenettoonline(FTMobileTrading _Ftmobiletrading, string tcFirmfilter, out clsZipFile lozip, int tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, string tcVersioncontrol, int tnConverttoonline, int tnOnlymodified, int tcTempid, string tcFilename, int tcTempid2, int tcTempid3)
        {
            DataTable rows = Clients(_Ftmobiletrading, tcFirmfilter, tnEntiredate, tdStartdate, tdEnddate, tnConverttoonline, tnOnlymodified);
            lozip = ToZipFile(rows);
            // Column 0 is firmnumber, so this writes one file per firm, named
            // tcFilename_<firm>.txt.
            return Files(rows, 0, tcFilename + "_{0}.txt");
        }
    }
}
