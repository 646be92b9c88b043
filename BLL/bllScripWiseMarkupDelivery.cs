using System;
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

        /// <summary>Values the marked rows of the file (client|scrip|quantity) of the clients in FilterCriteria at RateOfAmount a share; the name of the file written.</summary>
        public string GetXMLFileName(string FileName, string RateOfAmount, string FilterCriteria)
        {
            decimal rate = decimal.Parse(RateOfAmount, CultureInfo.InvariantCulture);
            DataTable rows = bllShortageAllocation.FileRows(FileName, "clientcode,scripcode,quantity,rate,amount", FilterCriteria);
            foreach (DataRow row in rows.Rows)
            {
                row["rate"] = rate.ToString(CultureInfo.InvariantCulture);
                row["amount"] = (decimal.Parse((string)row["quantity"], CultureInfo.InvariantCulture) * rate).ToString(CultureInfo.InvariantCulture);
            }
            clsZipFile file = WriteReportFile(rows, "", "ShortDeliveryMarkup.csv", null);
            return file == null ? "" : file.ZipName;
        }

        /// <summary>The clients with trades in the settlements, in the code and name ranges given (empty bounds open), whose code or name holds the filter; by code when tnclientcodeAngle is 1, else by name.</summary>
        public clsZipFile getClientlisttable(string tcCashstring, string tcFostring, int tnclientcodeAngle, int tnScripCodeAngle, string tcStartclientcode, string tcEndclientcode, string tcStartclientname, string tcEndclientname, string tcClientfilter)
        {
            return ToZipFile(GetDataTable(@"select c.clientcode, c.clientname from clientmaster c where c.firmnumber = :firm and (c.clientcode ilike :f || '%' or c.clientname ilike '%' || :f || '%')
 and (:c1 = '' or c.clientcode >= :c1) and (:c2 = '' or c.clientcode <= :c2) and (:n1 = '' or upper(c.clientname) >= upper(:n1)) and (:n2 = '' or upper(left(c.clientname, length(:n2))) <= upper(:n2))
 and exists (select 1 from trades t where t.firmnumber = c.firmnumber and t.clientcode = c.clientcode and " + bllTransactionDeletion.SettlementIn + ") order by " + (tnclientcodeAngle == 1 ? "1" : "2"),
                Param(":firm", User.FirmNumber), Param(":f", tcClientfilter ?? ""), Param(":c1", tcStartclientcode ?? ""), Param(":c2", tcEndclientcode ?? ""), Param(":n1", tcStartclientname ?? ""),
                Param(":n2", tcEndclientname ?? ""), Param(":setl", bllTransactionDeletion.Keys(tcCashstring, tcFostring))));
        }

        /// <summary>The clients short of delivery in the settlements (exchange|book type|settlement keys), of the clients in FilterString when it lists any.</summary>
        public clsZipFile getNoDeliveryInformation(string SettlementFilter, string OptionName, string FilterString, out string[] RoleButton)
        {
            RoleButton = RoleButtons(OptionName);
            return ToZipFile(GetDataTable(bllShortageAllocation.Positions + @" select clientcode, scripcode, -netqty as quantity, exchangecode, booktypecode, settlementno from pos
 where netqty < 0 and (:clients = '' or clientcode = any(string_to_array(:clients, ','))) order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":setl", bllTransactionDeletion.Keys(SettlementFilter)), Param(":clients", FilterString ?? "")));
        }
    }
}
