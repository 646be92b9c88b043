using System;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Demat in/out rows moved to another DP account of the client: the lists are demat share deletion's.</summary>
    public class bllAutoDematModification : bllBase
    {
        public bllAutoDematModification(modUser user) : base(user)
        {
        }

        /// <summary>The client's sub-clients (directclientmaster), or the one tcDircCode names.</summary>
        public clsZipFile DirectClientDetails(string tcClientCode, string tcDircCode)
        {
            return ToZipFile(GetDataTable("select clientcode, clientname, dpcode from directclientmaster where firmnumber = :firm and mainclientcode = :cl and (:dc = '' or clientcode = :dc) order by clientcode",
                Param(":firm", User?.FirmNumber), Param(":cl", tcClientCode), Param(":dc", (tcDircCode ?? "").Trim())));
        }

        /// <summary>The client's DP accounts (clientdpaccount) with their DP code and depository (dpmaster), of the DP code or DP ID given (blank for all).</summary>
        public clsZipFile DpCodedpIDDepository(string tcClientCode, string tcDpCode, string tcDpid)
        {
            return ToZipFile(GetDataTable(@"select d.dpcode, a.dpid, d.depository, a.beneficiaryid, a.isdefault from clientdpaccount a
  left join dpmaster d on d.firmnumber = a.firmnumber and d.kind = 'D' and d.dpid = a.dpid
 where a.firmnumber = :firm and a.clientcode = :cl and (:dc = '' or d.dpcode = :dc) and (:dpid = '' or a.dpid = :dpid) order by a.isdefault desc, a.dpid",
                Param(":firm", User?.FirmNumber), Param(":cl", tcClientCode), Param(":dc", (tcDpCode ?? "").Trim()), Param(":dpid", (tcDpid ?? "").Trim())));
        }

        public clsZipFile getAutoDematModiCllist(string tcCashstring, string tcFostring, string CalledFrom, string lcFilter)
        {
            return new bllDematShareDeletion(User).getClientlisttable(tcCashstring, tcFostring, CalledFrom, lcFilter, "D");
        }

        public clsZipFile getAutoDemattradesforedit(string tcDematsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter, string tcMethod, string tcTrantype, string tcDepository, string tcExcashsettlementfilter, string tchecklockstatus)
        {
            return new bllDematShareDeletion(User).getDematTransactionData(tcDematsettlementfilter, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcMethod, tcTrantype, tcDepository, tcExcashsettlementfilter, tchecklockstatus, "D");
        }

        /// <summary>A client's details: vAngle 1 the client of that code, else the clients whose code or name holds it.</summary>
        public clsZipFile getParticularClientDetails(int vAngle, string vClientCode)
        {
            return ToZipFile(GetDataTable("select clientcode, clientname, branchcode, pan, email, mobileno, active from clientmaster where firmnumber = :firm " +
                "and (clientcode = :cl or :ang <> 1 and (clientcode ilike :like or clientname ilike :like)) order by clientcode",
                Param(":firm", User?.FirmNumber), Param(":cl", vClientCode), Param(":ang", vAngle), Param(":like", "%" + vClientCode + "%")));
        }

        /// <summary>Moves the rows in the file (lines transid|dpid|beneficiaryid) to that DP account, with the depository of its DP;
        /// a transaction type given (In or Out) is set on them too. Only rows of the client, scrip and date given (blank or no date: any). Physical rows when the option type starts with P.</summary>
        public string setClienttradesforModi(string lcFileName, string lcDematOptionType, string lcDematTransactionType, DateTime tdTransactionDate, string tcClientCode, string tcScripCode)
        {
            int rows = ReadUpload(lcFileName).Sum(line => ExecuteNonQuery(@"update dematinout set dpid = :dpid, beneficiaryid = :ben, trantype = coalesce(nullif(left(upper(:tt), 1), ''), trantype),
    depository = coalesce((select max(depository) from dpmaster where firmnumber = :firm and kind = 'D' and dpid = :dpid), depository)
 where firmnumber = :firm and kind = :kind and transid = :id and (:cl = '' or clientcode = :cl) and (:sc = '' or scripcode = :sc) and (:td = '0001-01-01' or transdate = :td)",
                Param(":firm", User?.FirmNumber), Param(":id", int.Parse(line[0])), Param(":dpid", line[1]), Param(":ben", line[2]), Param(":kind", bllDematShareDeletion.Kind(lcDematOptionType)),
                Param(":tt", (lcDematTransactionType ?? "").Trim()), Param(":cl", tcClientCode ?? ""), Param(":sc", tcScripCode ?? ""), Param(":td", tdTransactionDate.Date)));
            return rows + " demat row(s) modified";
        }

        public clsZipFile getproductdetails()
        {
            return ToZipFile(GetDataTable("select productcode, productname from productmaster order by productcode"));
        }
    }
}
