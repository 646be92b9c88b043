/*
 * Loads brokerage ('B') and extra-charge ('E') variations from uploaded files into
 * brokeragevariation, and serves the lookups the variation screen needs. Both save entry points
 * and both code lists delegate to one private method with the charge type, so the type letter is
 * the only difference between their paths. Products come from productmaster filtered by option
 * type. A client's saved variations are read back joined to product and charge names.
 */
using System;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    public class bllBrokerageVariation : bllBase
    {
        public bllBrokerageVariation(modUser user) : base(user)
        {
        }

        public string SaveBrokVariatn(string fileName)
        {
            return SaveVariations(fileName, "B");
        }

        public string SaveExtraVariatn(string fileName)
        {
            return SaveVariations(fileName, "E");
        }

        /// <summary>Saves the uploaded file's rows, one a line: client code|product code|charge code|from date (dd/MM/yyyy, today when none),
        /// replacing the client's code of that type for the product; a line whose code is not a charge code of the type is skipped.</summary>
        string SaveVariations(string fileName, string chargeType)
        {
            var lines = ReadUpload(fileName);
            int saved = 0;
            // Each line runs its own insert. The select from chargemaster yields no row when the
            // code is not of this type, so ExecuteNonQuery gives 0 for that line. A line with
            // fewer than three fields, a product that is not an integer, or a date not in
            // dd/MM/yyyy throws and stops the remaining lines.
            foreach (string[] field in lines)
                saved += ExecuteNonQuery("insert into brokeragevariation select :firm, :client, :product, chargetype, chargecode, :from from chargemaster where chargecode = :code and chargetype = :type " +
                    "on conflict (firmnumber, clientcode, productcode, chargetype) do update set chargecode = excluded.chargecode, fromdate = excluded.fromdate",
                    Param(":firm", User?.FirmNumber), Param(":client", field[0].Trim()), Param(":product", int.Parse(field[1])), Param(":code", field[2].Trim()), Param(":type", chargeType),
                    Param(":from", field.Length > 3 ? DateTime.ParseExact(field[3].Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture) : DateTime.Today));
            // An upsert that updates an existing row also counts as saved; e.g. five lines, one of
            // them with a code of the other type, give "4 of 5 variation(s) saved".
            return string.Format("{0} of {1} variation(s) saved", saved, lines.Count);
        }

        public clsZipFile getBrokCode()
        {
            return ChargeCodes("B");
        }

        public clsZipFile getExtraChargesCode()
        {
            return ChargeCodes("E");
        }

        clsZipFile ChargeCodes(string chargeType)
        {
            return ToZipFile(GetDataTable("select chargecode, chargename from chargemaster where chargetype = :type order by 1", Param(":type", chargeType)));
        }

        /// <summary>The client's brokerage ('B') and extra charges ('E') codes by product.</summary>
        public clsZipFile getClientBrokDetails(modBrokerageVariation param)
        {
            // The left joins keep a variation whose product or charge is missing from the masters,
            // with null names. The rows are ordered by product, then by charge type, so 'B' comes
            // before 'E'.
            return ToZipFile(GetDataTable("select v.productcode, p.productname, v.chargetype, v.chargecode, c.chargename, v.fromdate from brokeragevariation v left join productmaster p using (productcode) " +
                "left join chargemaster c using (chargecode) where v.firmnumber = :firm and v.clientcode = :client order by 1, 3", Param(":firm", User?.FirmNumber), Param(":client", param.ClientCode)));
        }

        public clsZipFile getproductCode(string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Brokerage Variation");
            // Products with no option type are offered along with those of tcOptionType; a null
            // tcOptionType leaves only the former.
            return ToZipFile(GetDataTable("select productcode, productname from productmaster where optiontype is null or optiontype = :opt order by 1", Param(":opt", tcOptionType ?? "")));
        }
    }
}
