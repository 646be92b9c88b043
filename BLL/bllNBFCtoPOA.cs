using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Stock moves recorded in bentransfer: NBFC beneficiary to the client's POA account, and one client's beneficiary to another's (fromclient).</summary>
    public class bllNBFCtoPOA : bllBase
    {
        public bllNBFCtoPOA(modUser user) : base(user)
        {
        }

        string Move(string fileName, string reason, int to, bool productwise)
        {
            var lines = ReadUpload(fileName);
            foreach (string[] f in lines)
                ExecuteNonQuery("insert into bentransfer (firmnumber, fromclient, clientcode, scripcode, quantity, productcode, transferdate, reason, username) " +
                    "values (:firm, :from, :code, :scrip, :qty, :product, current_date, :reason, :usr)", Param(":firm", User.FirmNumber), Param(":from", to == 0 ? null : f[0]),
                    Param(":code", f[to]), Param(":scrip", f[to + 1]), Param(":qty", decimal.Parse(f[to + 2], CultureInfo.InvariantCulture)),
                    Param(":product", productwise && f.Length > to + 3 ? f[to + 3] : null), Param(":reason", reason), Param(":usr", User.UserName));
            return lines.Count + " " + reason + " move(s) saved";
        }

        /// <summary>Saves the file's moves "from client|to client|scrip|quantity|product", with the product when tlProductwiseentry.</summary>
        public string SaveBentoBen(string fileName, bool tlProductwiseentry)
        {
            return Move(fileName, "Ben to ben", 1, tlProductwiseentry);
        }

        /// <summary>Saves the file's moves "client|scrip|quantity".</summary>
        public string SaveNBFCtoPOA(string fileName)
        {
            return Move(fileName, "NBFC to POA", 0, false);
        }

        /// <summary>The net holdings up to the date of the clients of the branches given (and of param's clients, when named).</summary>
        public clsZipFile getBentoBendetails(List<BranchHoldDetails> filterBranchcode, modNBFCtoPOAparam param)
        {
            return ToZipFile(GetDataTable(HoldingsSql + "SELECT p.clientcode, c.branchcode, p.scripcode, p.netqty FROM pos p JOIN clientmaster c USING (firmnumber, clientcode) " +
                "WHERE p.netqty > 0 AND c.branchcode = ANY(string_to_array(:branches, ',')) ORDER BY 1, 3", Param(":asof", param.AsOnDate.Date), Param(":firms", User.FirmNumber),
                Param(":exchanges", ""), Param(":clients", param.ClientCode ?? ""), Param(":branches", string.Join(",", (filterBranchcode ?? new List<BranchHoldDetails>()).Select(b => b.BranchCode)))));
        }

        /// <summary>Each client's net holding up to the date less what was already moved from the NBFC to POA (param's clients and scrip, when named).</summary>
        public clsZipFile getNBFCtoPOAdetails(modNBFCtoPOAparam param)
        {
            return ToZipFile(GetDataTable(HoldingsSql + "SELECT p.clientcode, p.scripcode, p.netqty - COALESCE((SELECT SUM(b.quantity) FROM bentransfer b WHERE b.firmnumber = p.firmnumber " +
                "AND b.clientcode = p.clientcode AND b.scripcode = p.scripcode AND b.reason = 'NBFC to POA'), 0) AS quantity FROM pos p WHERE p.netqty > 0 AND (:scrip = '' OR p.scripcode = :scrip) ORDER BY 1, 2",
                Param(":asof", param.AsOnDate.Date), Param(":firms", User.FirmNumber), Param(":exchanges", ""), Param(":clients", param.ClientCode ?? ""), Param(":scrip", param.ScripCode ?? "")));
        }
    }
}
