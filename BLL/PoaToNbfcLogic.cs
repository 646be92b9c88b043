/*
 * Lists firms, DPs, settlements and POA holdings so that stock can be chosen for the NBFC's
 * beneficiary account. Uploaded choices are recorded as kind N (on market) or O (off market). Both
 * updates pass through Record, which stamps every uploaded line with the chosen exchange, book
 * type and settlement before bllPOAPayin records it.
 */
using System;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>POA stock moved to the NBFC's beneficiary account, on market (poatransfer kind N) or off market (kind O).</summary>
    public class PoaToNbfcLogic : bllBase
    {
        public PoaToNbfcLogic(modUser user) : base(user)
        {
        }

        /// <summary>
        /// A fresh bllPOAPayin for the current User on each access.
        /// </summary>
        bllPOAPayin Payin => new bllPOAPayin(User);

        public clsZipFile getDPDetAndFirmNum(out string[] RoleButton)
        {
            RoleButton = RoleButtons("POA To NBFC");
            // The LEFT JOIN keeps firms that have no depository DP, leaving their DP columns null.
            // A firm with several such DPs appears once for each.
            return ToZipFile(GetDataTable("SELECT m.firmnumber, m.firmname, d.dpcode, d.dpname, d.depository, d.dpid FROM multicompany m LEFT JOIN dpmaster d ON d.firmnumber = m.firmnumber AND d.kind = 'D' ORDER BY 1, 3"));
        }

        public clsZipFile getExchangeOfDate(DateTime tdTransactiondate)
        {
            // Settlements whose start-to-end range contains the date.
            return ToZipFile(Payin.Settlements(":d BETWEEN startdate AND enddate", tdTransactiondate));
        }

        public clsZipFile poaofftobeninstruction(DateTime tdPoadate, string tcDpid, string tcDepository, string tcBackend, DateTime tdExecutiondate, string tcBendpid, string tcBendpcode, string tcSecuritiesfirmno)
        {
            // Holdings of the securities firm. An empty or null DP id lists every DP.
            return ToZipFile(Payin.PoaHoldings(tcSecuritiesfirmno, "", tdPoadate, "(:dp = '' OR a.dpid = :dp)", Param(":dp", tcDpid ?? "")));
        }

        public string poaofftonbfcUpdation(string tcFilePOAOffToNBFC, string tcExchCode, string tcBookType, int tnVallan, string tcTransferType, DateTime tdTranDate, string tcBendpid, string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm)
        {
            // Off market uses the transaction date as both the POA date and the transfer date, and
            // passes the transfer type as the reason.
            return Record("O", tcFilePOAOffToNBFC, tcExchCode, tcBookType, tnVallan, tdTranDate, tdTranDate, tcBendpid, tcBendpcode, tcTransferType);
        }

        public string poatonbfcUpdation(string tcFilePOAtoNBFC, string tcIsNegligible, DateTime tdPoadate, string tcExchCode, string tcBookType, int tnVallan, DateTime tdTranDate, string tcBendpid, string tcBendpcode, double tnToBeHold, string tcSecuritiesFirm, string tcTransferType, string tcReasonForTransfer)
        {
            return Record("N", tcFilePOAtoNBFC, tcExchCode, tcBookType, tnVallan, tdPoadate, tdTranDate, tcBendpid, tcBendpcode, tcReasonForTransfer);
        }

        string Record(string kind, string file, string exchange, string bookType, int settlement, DateTime poaDate, DateTime date, string bendpid, string bendpcode, string reason)
        {
            // The first three fields of each uploaded line are replaced. For example,
            // ["X","Y","1","C01","ABC","10"] becomes [exchange, book type, settlement, "C01",
            // "ABC", "10"], and a null exchange or book type becomes "". The count returned by
            // Record feeds the message.
            int rows = Payin.Record(kind, ReadUpload(file).Select(f => new[] { exchange ?? "", bookType ?? "", settlement.ToString() }.Concat(f.Skip(3)).ToArray()), poaDate, date, bendpid, bendpcode, reason, "", "");
            return rows + " holding(s) moved to the NBFC";
        }

        public clsZipFile poatonbfcinstruction(DateTime tdPoadate, string tcTransfercritieria, DateTime tdExecutiondate, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnBenapprovedscrips, string tcBendpid, string tcBendpcode, string tcSecuritiesFirmnumber, double tnMarketcap)
        {
            // A missing market cap counts as 0, so any positive :cap excludes those scrips.
            return ToZipFile(Payin.PoaHoldings(tcSecuritiesFirmnumber, "", tdPoadate, "(:appr <> 1 OR s.nbfcapproved) AND COALESCE(s.marketcap, 0) >= :cap",
                Param(":appr", tnBenapprovedscrips), Param(":cap", tnMarketcap)));
        }
    }
}
