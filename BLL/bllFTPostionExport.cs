/*
 * Writes net position files for filtered trades. Positions sums quantity and value up to a date
 * per client, exchange and scrip, optionally split by dealer and product. The caller supplies the
 * extra WHERE fragment. Positions saves a CSV, appends its name to the caller's list and returns
 * the rows zipped. The two public methods differ only in the file prefix and the fragment.
 */
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class bllFTPostionExport : bllBase
    {
        public bllFTPostionExport(modUser user) : base(user)
        {
        }

        /// <summary>The exchanges of the option's segment (blank: all).</summary>
        public clsZipFile getExchangeDetails(string tcOptionType)
        {
            // A blank or null option matches every segment.
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster where :opt in ('', segment) order by 1", Param(":opt", tcOptionType ?? "")));
        }

        /// <summary>Net positions up to the date of the trades that where selects, in name_ddMMyyyy.csv (vSingleFile, added to files); provider: the client's option named tcExportdatafor is set.</summary>
        clsZipFile Positions(FTPositionExportParam p, string name, string where, List<string> files, out clsZipFile vSingleFile)
        {
            // The dealer and product columns are null unless their flags are 1, so the grouping
            // collapses across them. The where fragment is pasted into the SQL unchanged. netvalue
            // is the sum of quantity × rate, and positions netting to zero are dropped. Unless
            // :ignp is 1, the provider condition from BLLClientMasterExport.Opt applies.
            DataTable rows = GetDataTable("select t.clientcode, case when :dm = 1 then c.dealercode end dealercode, t.exchangecode, t.scripcode, case when :pc = 1 then t.productcode end productcode, " +
                "sum(t.quantity) netqty, sum(t.quantity * t.rate) netvalue from trades t join clientmaster c using (firmnumber, clientcode) where t.firmnumber = :firm and t.tradedate <= :d " +
                "and (:all = 1 or t.clientcode = any(string_to_array(:cl, ','))) and :ex in ('', t.exchangecode) and :seg in ('', t.segment) and (:ignp = 1 or " + BLLClientMasterExport.Opt(":prov") +
                ") and " + where + " group by 1, 2, 3, 4, 5 having sum(t.quantity) <> 0 order by 1, 3, 4", Param(":firm", User.FirmNumber), Param(":d", p.tdTransactiondate.Date),
                Param(":dm", p.tnDealermaster), Param(":pc", p.tnProductclassification), Param(":all", p.tnEntireclients), Param(":cl", p.tcClientcode ?? ""), Param(":ex", p.tcExchangecode ?? ""),
                Param(":seg", p.segmentType ?? ""), Param(":ignp", p.tnIgnoreprovider), Param(":prov", p.tcExportdatafor ?? ""));
            // The file name is the prefix, then _ddMMyyyy of the transaction date, then .csv.
            string file = name + "_" + p.tdTransactiondate.ToString("ddMMyyyy") + ".csv";
            // A copy goes to the report writer so the returned table is kept separate, and the
            // name is passed twice.
            vSingleFile = WriteReportFile(rows.Copy(), file, file, null);
            // The name is appended to files whether or not a file was written.
            files.Add(file);
            return ToZipFile(rows);
        }

        public clsZipFile SEBIMTFposition(FTPositionExportParam vParam, ref List<string[]> vDeleteData, ref List<string> vOnlineFileNames, out clsZipFile vSingleFile)
        {
            // Limits positions to products whose optiontype is MTF.
            return Positions(vParam, "SEBIMTFPosition", "t.productcode in (select productcode || '' from productmaster where optiontype = 'MTF')", vOnlineFileNames, out vSingleFile);
        }

        public clsZipFile Ftderivativesposition(FTPositionExportParam vParam, ref List<string[]> vDeleteData, ref List<string> vOnlineFileNames, out clsZipFile vSingleFile)
        {
            // Limits positions to trades outside the CM segment.
            return Positions(vParam, "FTDerivativePosition", "t.segment <> 'CM'", vOnlineFileNames, out vSingleFile);
        }
    }
}
