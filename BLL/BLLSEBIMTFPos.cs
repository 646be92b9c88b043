/*
 * Lists MTF products and the scrips the firm traded on a date under products of an option type. It
 * also exports a settlement's open net positions per client and scrip as a comma-separated file.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class BLLSEBIMTFPos : bllBase
    {
        public BLLSEBIMTFPos(modUser user) : base(user)
        {
        }

        public clsZipFile getProdDesc()
        {
            return ToZipFile(GetDataTable("select productcode, productname from productmaster where optiontype = 'MTF' order by 1"));
        }

        public clsZipFile getScriptCode(string tcOptionType, DateTime tdtransdate, out string[] RoleButton)
        {
            RoleButton = RoleButtons("SEBI MTF Position");
            // Concatenating '' turns the product code into text for the subquery. An empty option
            // type matches only products whose optiontype is the empty string.
            return ToZipFile(GetDataTable("select distinct scripcode, scripname from trades join scripmaster using (scripcode) where firmnumber = :firm and tradedate = :d " +
                "and productcode in (select productcode || '' from productmaster where optiontype = :opt) order by 1", Param(":firm", User.FirmNumber), Param(":d", tdtransdate.Date), Param(":opt", tcOptionType ?? "")));
        }

        public string SEBIMTFPos(string Exch, string GrCode, string grName, int Settlement, DateTime SaudaDate, string FileName, int prodCode, string ScriptCode, string tcOperation)
        {
            // Quantities are summed over trades up to the date, so a client who bought 100 and
            // sold 100 nets to 0 and is dropped by the having. An empty ScriptCode, or an empty
            // tcOperation (matched against segment), admits all. The amount is rounded to 2
            // decimals.
            DataTable rows = GetDataTable("select clientcode, scripcode, sum(quantity) quantity, round(sum(quantity * rate), 2) amount from trades where firmnumber = :firm and exchangecode = :exch and booktypecode = :book " +
                "and settlementno = :sett and tradedate <= :d and productcode = :prod and :scrip in ('', scripcode) and :op in ('', segment) group by 1, 2 having sum(quantity) <> 0 order by 1, 2",
                Param(":firm", User.FirmNumber), Param(":exch", Exch ?? ""), Param(":book", GrCode ?? ""), Param(":sett", Settlement), Param(":d", SaudaDate.Date),
                Param(":prod", prodCode.ToString()), Param(":scrip", ScriptCode ?? ""), Param(":op", tcOperation ?? ""));
            // The rows are written with a comma separator, and only the ZipName of the written
            // export is returned, not the data.
            return WriteExportFile(SafeFileName(FileName, "SEBIMTFPos.csv"), rows, ",", false).ZipName;
        }
    }
}
