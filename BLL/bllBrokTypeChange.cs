using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Clients' brokerage types per option and exchange (clientbroktype). The files named are '|' lines: GetClientNamelist's start with
    /// the client code; InsertBrokTypeData's are clientcode|exchangecode|brokeragetype|brokeragecode.</summary>
    public class bllBrokTypeChange : bllBase
    {
        public bllBrokTypeChange(modUser user) : base(user)
        {
        }

        /// <summary>Clients whose code or name holds tcFilter, with each brokerage type they have.</summary>
        public clsZipFile BrokTypeClientlist(string tcFilter)
        {
            return ToZipFile(GetDataTable("select c.clientcode, c.clientname, c.branchcode, t.optionname, t.exchangecode, t.broktype, t.brokcode from clientmaster c " +
                "left join clientbroktype t using (firmnumber, clientcode) where c.firmnumber = :firm and c.clientcode || ' ' || c.clientname ilike '%' || :filter || '%' order by 1, 4, 5",
                Param(":firm", User.FirmNumber), Param(":filter", tcFilter ?? "")));
        }

        /// <summary>"" when clientmaster holds the code, else why not.</summary>
        public string ClientCodeExist(string tcClientCode)
        {
            object held = ExecuteScalar("select count(*) from clientmaster where firmnumber = :firm and clientcode = :code", Param(":firm", User.FirmNumber), Param(":code", tcClientCode ?? ""));
            return Convert.ToInt32(held) > 0 ? "" : "Client code " + tcClientCode + " does not exist";
        }

        /// <summary>The brokerage charge codes (chargemaster type 'B').</summary>
        public clsZipFile GetBrokCode()
        {
            return ToZipFile(GetDataTable("select chargecode, chargename from chargemaster where chargetype = 'B' order by 1"));
        }

        public clsZipFile GetBrokTypeData(string OptName)
        {
            return ToZipFile(GetDataTable("select t.clientcode, c.clientname, t.exchangecode, t.broktype, t.brokcode, t.changedon from clientbroktype t " +
                "left join clientmaster c using (firmnumber, clientcode) where t.firmnumber = :firm and t.optionname = :opt order by 1, 3",
                Param(":firm", User.FirmNumber), Param(":opt", OptName ?? "")));
        }

        /// <summary>Each code of the file with its client's name (null when clientmaster lacks it).</summary>
        public clsZipFile GetClientNamelist(string tcFilename)
        {
            string[] codes = ReadUpload(tcFilename).Select(line => line[0].Trim()).ToArray();
            return ToZipFile(GetDataTable("select code as clientcode, c.clientname from unnest(:codes) with ordinality as t(code, i) " +
                "left join clientmaster c on c.firmnumber = :firm and c.clientcode = code order by i", Param(":firm", User.FirmNumber), Param(":codes", codes)));
        }

        /// <summary>The exchanges of the segment DirFileType names (all when empty).</summary>
        public clsZipFile GetExchangeList(string DirFileType)
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster where :seg = '' or segment = :seg order by 1", Param(":seg", DirFileType ?? "")));
        }

        /// <summary>Sets (flag D: removes) the option's brokerage type of each client and exchange in the file; one result row a line.</summary>
        public clsZipFile InsertBrokTypeData(string tcfilename, string flag, string OptionName)
        {
            bool remove = UserActionOf(flag) == 'D';
            var result = new DataTable("Table");
            foreach (string column in new[] { "clientcode", "exchangecode", "broktype", "result" })
                result.Columns.Add(column);
            foreach (string[] line in ReadUpload(tcfilename))
            {
                string[] f = line.Concat(new[] { "", "", "" }).Take(4).Select(v => v.Trim()).ToArray();
                string error = ClientCodeExist(f[0]);
                int rows = error != "" ? 0 : ExecuteNonQuery(remove ? "delete from clientbroktype where firmnumber = :firm and optionname = :opt and clientcode = :code and exchangecode = :exch"
                    : "insert into clientbroktype values (:firm, :opt, :code, :exch, :type, :brok, current_date) on conflict (firmnumber, optionname, clientcode, exchangecode) " +
                      "do update set broktype = :type, brokcode = :brok, changedon = current_date",
                    Param(":firm", User.FirmNumber), Param(":opt", OptionName ?? ""), Param(":code", f[0]), Param(":exch", f[1]), Param(":type", f[2]), Param(":brok", f[3]));
                result.Rows.Add(f[0], f[1], f[2], error != "" ? error : Outcome("Brokerage type of " + f[0] + " in " + f[1], remove ? 'D' : 'E', rows));
            }
            return ToZipFile(result);
        }

        /// <summary>InsertBrokTypeData of the file (value1), flag (value2) and option (value3) as a job: its result lines.</summary>
        public string BrokTypeChange(string value1, string value2, string value3)
        {
            clsZipFile done = InsertBrokTypeData(value1, value2, value3);
            return done == null ? "No lines in " + value1 : string.Join(Environment.NewLine, Compressor.DecompExecute<DataTable>(
                System.IO.File.ReadAllBytes(getDownloadPath(done.ZipName, false)), "").Rows.Cast<DataRow>().Select(r => r["result"]));
        }
    }
}
