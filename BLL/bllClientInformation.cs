using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Model;

namespace BLL
{
    public class bllClientInformation : bllBase, BllDisposable
    {
        public bllClientInformation(modUser user) : base(user)
        {
        }

        /// <summary>"" when no client of the firm holds the value as its broker code (vCheckFor starting with B) or volume code, else who does.</summary>
        public string CheckVolBrokCode(string vDuplicateValue, string vCheckFor)
        {
            return CheckDuplicateValue(vDuplicateValue, (vCheckFor ?? "").StartsWith("B", StringComparison.OrdinalIgnoreCase) ? "brokercode" : "volumecode");
        }

        /// <summary>A minor's guardian: the record at RecordNo (1-based) of all, or, with RecordNo 0, the one of Clientcode; Clientcode and the client's name come back.</summary>
        public clsZipFile GetClientGuardianDetails(int RecordNo, ref string Clientcode, out string tcClientName)
        {
            DataTable rows = GetDataTable("select g.clientcode, c.clientname, g.guardianname, g.relation, g.guardianpan from clientguardian g " +
                "join clientmaster c using (firmnumber, clientcode) where g.firmnumber = :firm and (:rec > 0 or g.clientcode = :code) order by g.clientcode",
                Param(":firm", User?.FirmNumber), Param(":rec", RecordNo), Param(":code", Clientcode ?? ""));
            int count;
            clsZipFile result = PagedLoad(rows, Math.Max(RecordNo, 1), false, out count);
            tcClientName = rows.Rows.Count == 0 ? "" : (string)rows.Rows[0]["clientname"];
            if (rows.Rows.Count > 0)
                Clientcode = (string)rows.Rows[0]["clientcode"];
            return result;
        }

        public string UpdateCluserdefined(string tcClientcode, UserdefinedDetailsSC mUserDefine)
        {
            ExecuteNonQuery("insert into clientuserdefined values (:firm, :code, :f1, :f2, :f3, :vol, :brok) on conflict (firmnumber, clientcode) do update set " +
                "field1 = :f1, field2 = :f2, field3 = :f3, volumecode = :vol, brokercode = :brok",
                Param(":firm", User?.FirmNumber), Param(":code", tcClientcode), Param(":f1", mUserDefine.Field1), Param(":f2", mUserDefine.Field2),
                Param(":f3", mUserDefine.Field3), Param(":vol", mUserDefine.VolumeCode), Param(":brok", mUserDefine.BrokerCode));
            return "User-defined fields of client " + tcClientcode + " saved";
        }

        /// <summary>The listed clients' bank accounts (kind BANK: bank, account, IFSC) and DP accounts (kind DP: DP id, beneficiary id).</summary>
        public clsZipFile getBulkBankandDpDetails(List<CLDetMasterSC> _list)
        {
            return ToZipFile(GetDataTable("select clientcode, 'BANK' as kind, bankcode as code, accountno as account, ifsccode from clientbankaccount where firmnumber = :firm and clientcode = any(:codes) " +
                "union all select clientcode, 'DP', dpid, beneficiaryid, null from clientdpaccount where firmnumber = :firm and clientcode = any(:codes) order by 1, 2, 3",
                Param(":firm", User?.FirmNumber), Param(":codes", _list.Select(c => c.ClientCode).ToArray())));
        }

        public clsZipFile getUserdefinedModirec(string tcClientcode)
        {
            return ToZipFile(GetDataTable("select * from clientuserdefined where firmnumber = :firm and clientcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", tcClientcode)));
        }

        /// <summary>"" when no client of the firm holds the value as what vCheckFor names (PAN, email, bank account, client, broker or volume code), else who does.</summary>
        public string CheckDuplicateValue(string vDuplicateValue, string vCheckFor)
        {
            return HeldBy(vDuplicateValue, vCheckFor, "");
        }

        string HeldBy(string vDuplicateValue, string vCheckFor, string vExceptClient)
        {
            string column = (vCheckFor ?? "").ToLowerInvariant();
            if (!new[] { "pan", "email", "bankaccount", "clientcode", "brokercode", "volumecode" }.Contains(column))
                return "Unknown check " + vCheckFor;
            string table = column.EndsWith("code") && column != "clientcode" ? "clientuserdefined" : "clientmaster";
            object holder = ExecuteScalar("select clientcode from " + table + " where firmnumber = :firm and " + column + " = :val and clientcode <> :except order by 1 limit 1",
                Param(":firm", User?.FirmNumber), Param(":val", vDuplicateValue), Param(":except", vExceptClient ?? ""));
            return holder == null ? "" : string.Format("{0} {1} is already held by client {2}", column, vDuplicateValue, holder);
        }

        /// <summary>The CIGNOREPANVERIFICATION setup parameter of the firm and year; "" when none is saved.</summary>
        public string IgnorePanVerification()
        {
            return Convert.ToString(ExecuteScalar("select parametervalue from setupparameters where firmnumber = :firm and financialyear = :year and parametername = 'CIGNOREPANVERIFICATION'",
                Param(":firm", User?.FirmNumber), Param(":year", User?.FinancialYear)));
        }

        /// <summary>"" when the PAN is well formed (five letters, four digits, a letter) and no other client holds it, else why not.</summary>
        public string VerifyPANNo(string vClientCode, string vPanNo)
        {
            if (!Regex.IsMatch(vPanNo ?? "", "^[A-Z]{5}[0-9]{4}[A-Z]$"))
                return "PAN " + vPanNo + " is not valid";
            return HeldBy(vPanNo, "pan", vClientCode);
        }
    }
}
