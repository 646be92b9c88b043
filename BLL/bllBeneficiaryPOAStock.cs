/*
 * Supplies the POA stock screen with lookup lists (exchanges, products, companies, the firm's
 * beneficiary accounts and a client pick list) and with the POA stock report. Both report entry
 * points pass their filters to PoaStock, which runs one grouped query. getBeneficiaryGrid zips the
 * rows and can also write them to a CSV file, while getBeneficiaryPOADosFile renders them through
 * PrintFile.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllBeneficiaryPOAStock : bllBase
    {
        public bllBeneficiaryPOAStock(modUser user) : base(user)
        {
        }

        public clsZipFile getExchangeDetails()
        {
            return ToZipFile(GetDataTable("select exchangecode, exchangename, segment from exchangemaster order by exchangecode"));
        }

        /// <summary>The products offered on the option type (all when it is empty).</summary>
        public clsZipFile getProductMaster(string tcOptionType)
        {
            // A null or empty option type lists every product. Otherwise the list holds products
            // of that option type plus those with no option type.
            return ToZipFile(GetDataTable("select productcode, productname from productmaster where :type = '' or optiontype is null or optiontype = :type order by productcode",
                Param(":type", tcOptionType ?? "")));
        }

        public clsZipFile getAllCompanies()
        {
            // There is no firm filter, so every firm in multicompany is listed, not only the
            // user's.
            return ToZipFile(GetDataTable("select firmnumber, firmname from multicompany order by firmnumber"));
        }

        public clsZipFile getBenMaster()
        {
            return ToZipFile(GetDataTable("select dpid, dpcode, beneficiaryname, clientcode from beneficiarymaster where firmnumber = :firm order by dpid, dpcode", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Per client, scrip and beneficiary (dpid, code) the POA stock moved there in the dates, at the last rate; an entire flag 1 drops its filter; mtfOnly 1 keeps SEBI MTF clients.</summary>
        DataTable PoaStock(string exchange, string dpid, DateTime start, DateTime end, DateTime marketDate, string fromCode, string toCode, int entireExchange, int entireDp, int entireDate,
            int entireClients, int entireScrips, string fromScrip, string toScrip, string benCode, int mtfOnly)
        {
            // Each entire flag equal to 1 becomes a true boolean that bypasses its filter, and an
            // empty exchange or DP id bypasses its filter as well. Within the DP filter, an empty
            // benCode matches any target beneficiary id. Only an mtfOnly of 1 restricts the rows
            // to sebimtf clients, rows of kind 'M' are always left out, and the BETWEEN ranges
            // include both ends. Rate is a grouping key: quantities of 100 and 50 at rate 12.345
            // sum to 150, with value 1851.75. A scrip with no px row gets rate 0 and value 0.
            return GetDataTable(HoldingsSql + @"SELECT m.clientcode, c.clientname, m.scripcode, m.targetdpid, m.targetbenid, SUM(m.quantity) AS quantity, COALESCE(lastrate, 0) AS rate,
 ROUND(SUM(m.quantity) * COALESCE(lastrate, 0), 2) AS value FROM poatransfer m JOIN clientmaster c USING (firmnumber, clientcode) LEFT JOIN px USING (scripcode)
 WHERE m.firmnumber = :firms AND m.kind <> 'M' AND (:ae OR m.exchangecode = :ex) AND (:adp OR m.targetdpid = :dp AND :bc IN ('', m.targetbenid)) AND (:mtf <> 1 OR c.sebimtf) AND (:adate OR m.poadate BETWEEN :start AND :end)
 AND (:acl OR m.clientcode BETWEEN :c1 AND :c2) AND (:asc OR m.scripcode BETWEEN :s1 AND :s2) GROUP BY 1, 2, 3, 4, 5, 7 ORDER BY 1, 3, 4, 5",
                Param(":asof", marketDate.Date), Param(":firms", User.FirmNumber), Param(":exchanges", ""), Param(":clients", ""), Param(":ae", entireExchange == 1 || string.IsNullOrEmpty(exchange)),
                Param(":ex", exchange ?? ""), Param(":adp", entireDp == 1 || string.IsNullOrEmpty(dpid)), Param(":dp", dpid ?? ""), Param(":adate", entireDate == 1), Param(":start", start.Date),
                Param(":end", end.Date), Param(":acl", entireClients == 1), Param(":c1", fromCode ?? ""), Param(":c2", toCode ?? ""), Param(":asc", entireScrips == 1),
                Param(":s1", fromScrip ?? ""), Param(":s2", toScrip ?? ""), Param(":bc", benCode ?? ""), Param(":mtf", mtfOnly));
        }

        public clsZipFile getBeneficiaryGrid(string tcExchangecode, string tcBendpcode, string tcBendpid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdMarketdate, string tcStartcode, string tcEndcode, string tcBackend, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireexchange, int tnEntiredp, int tnEntiredate, int tnEntireclients, int tnLasclients, int tnLastvaluation, int tnIlliquidpickup, DateTime tdIlliquiddate, string tcPerPoastring, string ExcelFileName, int tnEntirescrips, string tcStartscripcode, string tcEndscripcode, int tnEntireproduct, string tcProductcode, int tnSebimtfclients)
        {
            // tcBendpid becomes the DP filter and tcBendpcode the target beneficiary id filter, in
            // the same argument order as the print path.
            DataTable rows = PoaStock(tcExchangecode, tcBendpid, tdStartdate, tdEnddate, tdMarketdate, tcStartcode, tcEndcode, tnEntireexchange, tnEntiredp, tnEntiredate, tnEntireclients,
                tnEntirescrips, tcStartscripcode, tcEndscripcode, tcBendpcode, tnSebimtfclients);
            // A null, empty or whitespace file name skips the export. Otherwise WriteReportFile
            // receives a copy of the rows as PoaStock.csv, so the table zipped below is a separate
            // object.
            if (!string.IsNullOrWhiteSpace(ExcelFileName))
                WriteReportFile(rows.Copy(), ExcelFileName, "PoaStock.csv", null);
            return ToZipFile(rows);
        }

        public clsZipFile getBeneficiaryPOADosFile(string ctxtFilename, string p_OutputType, int tnCopies, string companyName, string tcExchangecode, string tcBendpcode, string tcBendpid, DateTime tdStartdate, DateTime tdEnddate, DateTime tdPoadate, DateTime tdMarketdate, string tcStartcode, string tcEndcode, string tcBackend, int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, int tnEntireexchange, int tnEntiredp, int tnEntiredate, int tnEntireclients, int tnLasclients, int tnLastvaluation, int tnIlliquidpickup, DateTime tdIlliquiddate, string tcPerPoastring, BeneficiaryPOAStockEntity o, int tnEntirescrips, string tcStartscripcode, string tcEndscripcode, int tnEntireproduct, string tcProductcode, int tnSebimtfclients, out string tcXMLFileNm)
        {
            string outputType;
            // Only an output type of exactly "XML" selects format 2. Anything else, null included,
            // selects format 1.
            clsZipFile file = PrintFile(PoaStock(tcExchangecode, tcBendpid, tdStartdate, tdEnddate, tdMarketdate, tcStartcode, tcEndcode, tnEntireexchange, tnEntiredp, tnEntiredate,
                tnEntireclients, tnEntirescrips, tcStartscripcode, tcEndscripcode, tcBendpcode, tnSebimtfclients), ctxtFilename, p_OutputType == "XML" ? 2 : 1, "PoaStock", null, out outputType, companyName, tnCopies);
            // When PrintFile returns null, the out name is empty and null is returned.
            tcXMLFileNm = file?.ZipName ?? "";
            return file;
        }

        public clsZipFile getClientAccFilter(int tnAngleselection, string lcFilter)
        {
            // The angle selection and filter go straight to ClientPickList, and its table is
            // zipped unchanged.
            return ToZipFile(ClientPickList(tnAngleselection, lcFilter, ""));
        }
    }
}
