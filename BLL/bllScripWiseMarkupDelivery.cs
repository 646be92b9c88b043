/*
 * Prices short-delivery rows at a flat rate into a CSV report and lists the clients and short
 * positions involved. GetXMLFileName reads the upload through bllShortageAllocation.FileRows,
 * getNoDeliveryInformation reuses its Positions query, and both listing queries take the
 * settlement condition or keys from bllTransactionDeletion.
 */
using System.Data;
using System.Globalization;
using Model;

namespace BLL
{
    public class bllScripWiseMarkupDelivery : bllBase
    {
        public bllScripWiseMarkupDelivery(modUser user) : base(user)
        {
        }

        /// <summary>Lines: client|scrip|quantity.</summary>
        public string GetXMLFileName(string FileName, string RateOfAmount, string FilterCriteria)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            // Rate and quantities are parsed with the invariant culture, so '.' is the decimal
            // point whatever the server's culture.
            decimal rate = decimal.Parse(RateOfAmount, inv);
            DataTable rows = bllShortageAllocation.FileRows(FileName, "clientcode,scripcode,quantity,rate,amount", FilterCriteria);
            foreach (DataRow row in rows.Rows)
            {
                row["rate"] = rate.ToString(inv);
                // Amount is quantity × rate, stored back as text; for example, quantity 150 at
                // rate 2.5 gives 375.0.
                row["amount"] = (decimal.Parse((string)row["quantity"], inv) * rate).ToString(inv);
            }
            clsZipFile file = WriteReportFile(rows, "", "ShortDeliveryMarkup.csv", null);
            // Returns the zip's name, or an empty string when WriteReportFile gives null.
            return file == null ? "" : file.ZipName;
        }

        public clsZipFile getClientlisttable(string tcCashstring, string tcFostring, int tnclientcodeAngle, int tnScripCodeAngle, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter)
        {
            // The filter matches a code prefix or any part of a name. The end name is compared
            // only against as many leading characters as it has, so the end name "SH" takes in
            // every name starting with "SH". Only clients with trades in the chosen settlements
            // are listed.
            return ToZipFile(GetDataTable(@"select clientcode, clientname from clientmaster c where firmnumber = :firm and (clientcode ilike :f || '%' or clientname ilike '%' || :f || '%')
 and (:c1 = '' or clientcode >= :c1) and (:c2 = '' or clientcode <= :c2) and (:n1 = '' or upper(clientname) >= upper(:n1)) and (:n2 = '' or upper(left(clientname, length(:n2))) <= upper(:n2))
 and exists (select 1 from trades t where t.firmnumber = c.firmnumber and t.clientcode = c.clientcode and " + bllTransactionDeletion.SettlementIn + ") order by " + (tnclientcodeAngle == 1 ? "1" : "2"),
                Param(":firm", User.FirmNumber), Param(":f", tcClientfilter ?? ""), Param(":c1", tcStartclientcode ?? ""), Param(":c2", tcEndclientcode ?? ""), Param(":n1", tcStartclientname ?? ""),
                Param(":n2", tcEndclientname ?? ""), Param(":setl", bllTransactionDeletion.Keys(tcCashstring, tcFostring))));
        }

        public clsZipFile getNoDeliveryInformation(string SettlementFilter, string OptionName, string FilterString, out string[] RoleButton)
        {
            RoleButton = RoleButtons(OptionName);
            // Only negative net quantities are kept, shown as a positive shortfall; for example, a
            // net of -40 gives quantity 40.
            return ToZipFile(GetDataTable(bllShortageAllocation.Positions + @" select clientcode, scripcode, -netqty as quantity, exchangecode, booktypecode, settlementno from pos
 where netqty < 0 and (:clients = '' or clientcode = any(string_to_array(:clients, ','))) order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":setl", bllTransactionDeletion.Keys(SettlementFilter)), Param(":clients", FilterString ?? "")));
        }
    }
}
