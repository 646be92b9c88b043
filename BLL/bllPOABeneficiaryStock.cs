using System;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    public class bllPOABeneficiaryStock : bllBase
    {
        public bllPOABeneficiaryStock(modUser user) : base(user)
        {
        }

        /// <summary>The client's POA transfers of the scrip (any when blank) made by the date and not executed by then; POAinTransitValue whether any are.</summary>
        public clsZipFile setPOAStockinTransit(POAStockinTransit poaStockintransit, out bool POAinTransitValue)
        {
            clsZipFile rows = ToZipFile(GetDataTable(@"select transferid, kind, exchangecode, settlementno, clientcode, scripcode, quantity, poadate, executiondate from poatransfer
 where firmnumber = :firm and :cl in ('', clientcode) and :sc in ('', scripcode) and poadate <= :d and (executiondate is null or executiondate > :d) order by poadate, transferid",
                Param(":firm", User.FirmNumber), Param(":cl", poaStockintransit.ClientCode ?? ""), Param(":sc", poaStockintransit.ScripCode ?? ""), Param(":d", poaStockintransit.AsOfDate.Date)));
            POAinTransitValue = rows != null;
            return rows;
        }

        /// <summary>The POA ids of the option; both files (holding and margin pledge) are read from the download folder.</summary>
        public clsZipFile getDPIDdetails(string lcOptionName, out string FilePath, out string FilePathMargPledge)
        {
            FilePath = FilePathMargPledge = getDownloadPath();
            return ToZipFile(GetDataTable("select poaid, poaname from poaidmaster where firmnumber = :firm and optiontype = :opt order by poaid",
                Param(":firm", User.FirmNumber), Param(":opt", lcOptionName ?? "")));
        }

        /// <summary>Reads the depository's POA holding file (dpid|beneficiary id|ISIN|quantity) of the date into poastock under tcPoacode, replacing
        /// that date's rows unless the file is incremental; holdings the margin pledge file lists are marked pledged. lcError counts the lines left out.</summary>
        public clsZipFile PoaBenimpo(DateTime tdValuedate, string tcDepository, string tcFilename, string tcPoacode, string strOptionName, string strPOAFileType,
            int inignoreholidays, int innsdledpm, string lccmainfilename, int lnPersonalFee, string cMarginFileName, string tcMailMarginFileName, int inintraday,
            int nIgnoreinactive, ref string lcError, int inindp37file, int nIgnorenonpoa, int inIncludesaturday, int SpeedECSV, int SHCILNSDLPledge,
            int incommonfileformat, int tnFastMethod, string tcUnpledgecuspaFileName, string tcInvokCUSPA, int nIncrementalfile, int nBankTieUpFile, int tnFlag1, int tnFlag2)
        {
            OracleParameter[] keys() => new[] { Param(":firm", User.FirmNumber), Param(":d", tdValuedate.Date), Param(":dep", tcDepository ?? ""), Param(":poa", tcPoacode ?? "") };
            if (nIncrementalfile == 0)
                ExecuteNonQuery("delete from poastock where firmnumber = :firm and valuedate = :d and depository = :dep and poacode = :poa", keys());
            string text = FileText(tcFilename);
            int rows = ExecuteNonQuery(@"insert into poastock select :firm, :d, :dep, :poa, a.clientcode, f[1], f[2], f[3], CAST(f[4] AS numeric),
 exists (select 1 from uploadrows(:pl) p where p.f[1] = u.f[1] and p.f[2] = u.f[2] and p.f[3] = u.f[3])
 from uploadrows(:f) u join clientdpaccount a on a.firmnumber = :firm and a.dpid = f[1] and a.beneficiaryid = f[2]
 join clientmaster c on c.firmnumber = a.firmnumber and c.clientcode = a.clientcode where (:inact = 0 or c.active) and (:nonpoa = 0 or a.poa)",
                keys().Concat(new[] { Param(":f", text), Param(":pl", FileText(cMarginFileName)), Param(":inact", nIgnoreinactive), Param(":nonpoa", nIgnorenonpoa) }).ToArray());
            int left = text.Split('\n').Count(line => line.Trim() != "") - rows;
            if (left > 0)
                lcError += left + " lines left out";
            return ToZipFile(GetDataTable("select clientcode, dpid, beneficiaryid, isin, quantity, pledged from poastock where firmnumber = :firm and valuedate = :d and depository = :dep and poacode = :poa order by clientcode, isin", keys()));
        }
    }
}
