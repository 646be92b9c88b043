/*
 * Records client-to-client share moves read from an upload file and lists the holdings such moves
 * start from. Move saves each upload row as one bentransfer row, and both save methods go through
 * it. The two listing methods build their query through Holdings, which puts HoldingsSql in front
 * of the caller's select and adds the shared date, firm and client parameters. Saved moves feed
 * back into the listings: ben-to-ben moves shift quantity between clients, and NBFC-to-POA moves
 * reduce what is still shown as left to move.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllNBFCtoPOA : bllBase
    {
        public bllNBFCtoPOA(modUser user) : base(user)
        {
        }

        /// <summary>Saves the file's moves "[from client|]client|scrip|quantity[|product]".</summary>
        string Move(string fileName, string reason, int to, bool productwise)
        {
            return ReadUpload(fileName).Sum(f => ExecuteNonQuery("insert into bentransfer (firmnumber, fromclient, clientcode, scripcode, quantity, productcode, transferdate, reason, username) values (:firm, :from, :code, :scrip, :qty, :product, current_date, :reason, :usr)",
                    Param(":firm", User.FirmNumber), Param(":from", to == 0 ? null : f[0]), Param(":code", f[to]), Param(":scrip", f[to + 1]), Param(":qty", decimal.Parse(f[to + 2])),
                    Param(":product", productwise ? f[4] : null), Param(":reason", reason), Param(":usr", User.UserName))) + " " + reason + " move(s) saved";
        }

        public string SaveBentoBen(string fileName, bool tlProductwiseentry)
        {
            return Move(fileName, "Ben to ben", 1, tlProductwiseentry);
        }

        public string SaveNBFCtoPOA(string fileName)
        {
            return Move(fileName, "NBFC to POA", 0, false);
        }

        DataTable Holdings(modNBFCtoPOAparam param, string sql, params OracleParameter[] more)
        {
            // The caller's select follows HoldingsSql directly. The caller's own parameters come
            // before the shared ones.
            return GetDataTable(HoldingsSql + sql, more.Concat(new[] { Param(":asof", param.AsOnDate), Param(":firms", User.FirmNumber), Param(":exchanges", ""), Param(":clients", param.ClientCode ?? "") }).ToArray());
        }

        public clsZipFile getBentoBendetails(List<BranchHoldDetails> filterBranchcode, modNBFCtoPOAparam param)
        {
            // A transfer of 100 from A to B is unnested into -100 for A and +100 for B, so it nets
            // against pos. An empty client list or scrip matches all of them. Only positive totals
            // are listed.
            return ToZipFile(Holdings(param, "select clientcode, branchcode, scripcode, sum(netqty) netqty from (select firmnumber, clientcode, scripcode, netqty from pos union all select firmnumber, " +
                "unnest(array[fromclient, clientcode]), scripcode, unnest(array[-quantity, quantity]) from bentransfer where reason = 'Ben to ben') p join clientmaster using (firmnumber, clientcode) " +
                "where firmnumber = :firms and (:clients = '' or clientcode = any(string_to_array(:clients, ','))) and branchcode = any(:branches) and :scrip in ('', scripcode) group by 1, 2, 3 " +
                "having sum(netqty) > 0 order by 1, 3", Param(":branches", filterBranchcode.Select(b => b.BranchCode).ToArray()), Param(":scrip", param.ScripCode ?? "")));
        }

        public clsZipFile getNBFCtoPOAdetails(modNBFCtoPOAparam param)
        {
            // The netqty > 0 test runs before subtracting saved moves, so a row can show zero or
            // less. For example, 500 held with 200 already moved lists 300.
            return ToZipFile(Holdings(param, "select clientcode, scripcode, netqty - coalesce((select sum(quantity) from bentransfer where (firmnumber, clientcode, scripcode) = (p.firmnumber, p.clientcode, p.scripcode) " +
                "and reason = 'NBFC to POA'), 0) quantity from pos p where netqty > 0 and :scrip in ('', scripcode) order by 1, 2", Param(":scrip", param.ScripCode ?? "")));
        }
    }
}
