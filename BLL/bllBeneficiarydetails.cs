/*
 * Reports demat movements of beneficiary accounts as a grid, as a printed file and as a list of
 * moved scrips. All three go through bllBeneficiaryHolding.Moves, which takes the exchange,
 * beneficiary, branch, region and zone selections together with a query over mv. Movements adds
 * date, scrip, client and transaction-type filters, while GetScriplist supplies its own
 * distinct-scrip query.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllBeneficiarydetails : bllBase
    {
        public bllBeneficiarydetails(modUser user) : base(user)
        {
        }

        /// <summary>The beneficiary accounts' movements between the dates (bllBeneficiaryHolding's), of the scrips and clients listed (all when none);
        /// tcUploadTrantype I or O keeps only the demat ins or outs.</summary>
        DataTable Movements(int allExch, string exch, DateTime from, DateTime to, string bens, string tranType, string scrips, string clients, int allBranch, string branches, int allRegion, string regions, int allZone, string zones)
        {
            return new bllBeneficiaryHolding(User).Moves(@"select transdate, beneficiaryid, exchangecode, clientcode, scripcode, movement, quantity from mv
 where transdate between :d1 and :d2 and (cardinality(:scrips) = 0 or scripcode = any(:scrips)) and (cardinality(:clients) = 0 or clientcode = any(:clients))
   and (:tt not in ('I', 'O') or movement = case :tt when 'I' then 'Demat in' else 'Demat out' end) order by 1, 2, 4, 5",
                allExch, exch, bens, allBranch, branches, allRegion, regions, allZone, zones, Param(":d1", from.Date), Param(":d2", to.Date), Param(":scrips", bllBeneficiaryHolding.Codes(scrips)),
                Param(":clients", bllBeneficiaryHolding.Codes(clients)), Param(":tt", (tranType ?? "").Trim().ToUpper()));
        }

        public clsZipFile GetBeneficiarydet(int tnEntireexchange, string tcExchange, DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, int tnInclDirectpayout, string tcUploadTrantype, string tcScripfilter, string tcClientfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, string tcOptionType, DateTime tdMarketdate, int tnIncludenotionalentries)
        {
            return ToZipFile(Movements(tnEntireexchange, tcExchange, tdStartdate, tdEnddate, tcBeneficiaryfilter, tcUploadTrantype, tcScripfilter, tcClientfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter));
        }

        /// <summary>The scrips moved in or out of the beneficiary accounts up to the date by clients of the branches listed (all when none).</summary>
        public clsZipFile GetScriplist(string tcoption, string tcBranchfilter, DateTime tdPoadate)
        {
            // Moves receives entire flags of 1 for exchange, region and zone, empty exchange and
            // beneficiary selections, and 0 for branch together with tcBranchfilter. There is no
            // start date, so each scrip moved up to the date appears once. A scrip missing from
            // scripmaster shows a null name.
            return ToZipFile(new bllBeneficiaryHolding(User).Moves("select distinct mv.scripcode, s.scripname from mv left join scripmaster s on s.scripcode = mv.scripcode where transdate <= :d order by 1",
                1, "", "", 0, tcBranchfilter, 1, "", 1, "", Param(":d", tdPoadate.Date)));
        }

        public clsZipFile getBenDetailsDosfile(int tnEntireexchange, string tcExchange, DateTime tdStartdate, DateTime tdEnddate, string tcBeneficiaryfilter, string tcFileName, int tnCopies, string p_OutputType, string tcBendpcode, int tnInclDirectpayout, string tcUploadTrantype, string tcScripfilter, string tcClientfilter, int tnEntirebranch, string tcBranchfilter, int tnEntireregion, string tcRegionfilter, int tnEntirezone, string tcZonefilter, string tcOptionType, DateTime tdMarketdate, int tnIncludenotionalentries)
        {
            string outputType;
            // A blank beneficiary filter falls back to tcBendpcode. "XML" selects format 2 and
            // anything else format 1, and the report is named BenDetails and has no company name.
            return PrintFile(Movements(tnEntireexchange, tcExchange, tdStartdate, tdEnddate, string.IsNullOrWhiteSpace(tcBeneficiaryfilter) ? tcBendpcode : tcBeneficiaryfilter, tcUploadTrantype,
                tcScripfilter, tcClientfilter, tnEntirebranch, tcBranchfilter, tnEntireregion, tcRegionfilter, tnEntirezone, tcZonefilter), tcFileName, p_OutputType == "XML" ? 2 : 1, "BenDetails", null, out outputType, null, tnCopies);
        }
    }
}
