/*
 * Firm-level security and related screens: listing firms, reading and upserting an operator's
 * per-firm screen rights, and reading and upserting field-label captions from an uploaded XML
 * file. It also reports online trading quantity and volume per client and exchange. Volume is
 * shared by the grid view and the file output. Saves run one upsert per row and report the summed
 * affected-row count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class bllFirmLvlSecurity : bllBase
    {
        public bllFirmLvlSecurity(modUser user) : base(user)
        {
        }

        public clsZipFile getFirmLvlSecDetails()
        {
            // Lists every firm in multicompany, with no filter on the user's firm.
            return ToZipFile(GetDataTable("select firmnumber, firmname, financialyear, hologinipfilter, passgracedays, lockupto from multicompany order by 1"));
        }

        /// <summary>The operator's rights on the screen tcCalledFor in each firm: every firm (angle 0), or only the firms where he has them (angle 1).</summary>
        public clsZipFile getFirmrights(Int32 tnAngleselection, string tcOperator, string tcCalledFor)
        {
            // The left join keeps every firm, with missing rights read as false. Angle 1 keeps
            // only firms where a firmrights row exists for the operator and screen.
            return ToZipFile(GetDataTable("select m.firmnumber, m.firmname, :screen as menuname, coalesce(r.allowview, false) allowview, coalesce(r.allowadd, false) allowadd, " +
                "coalesce(r.allowedit, false) allowedit, coalesce(r.allowdelete, false) allowdelete from multicompany m left join firmrights r on r.firmnumber = m.firmnumber " +
                "and r.username = :op and r.menuname = :screen where :angle <> 1 or r.username is not null order by 1",
                Param(":screen", tcCalledFor ?? ""), Param(":op", tcOperator ?? ""), Param(":angle", tnAngleselection)));
        }

        public string FirmLvlSecuritySave(List<getFirmSecuritySC> listSave, string lcOperator)
        {
            // Each row is upserted on (firmnumber, username, menuname), so saving again overwrites
            // the four flags. A null list saves nothing and returns 0.
            int saved = (listSave ?? new List<getFirmSecuritySC>()).Sum(r => ExecuteNonQuery("insert into firmrights (firmnumber, username, menuname, allowview, allowadd, allowedit, allowdelete) " +
                "values (:firm, :op, :menu, :v, :a, :e, :d) on conflict (firmnumber, username, menuname) do update set allowview = excluded.allowview, " +
                "allowadd = excluded.allowadd, allowedit = excluded.allowedit, allowdelete = excluded.allowdelete", Param(":firm", r.FirmNumber), Param(":op", lcOperator),
                Param(":menu", r.MenuName ?? ""), Param(":v", r.AllowView), Param(":a", r.AllowAdd), Param(":e", r.AllowEdit), Param(":d", r.AllowDelete)));
            return saved + " firm right(s) saved for " + lcOperator;
        }

        public clsZipFile getMasterLabelidentifier()
        {
            return ToZipFile(GetDataTable("select labelid, caption from labelidentifier where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        /// <summary>Saves the captions of the XML file's rows (labelid, caption).</summary>
        public string updateMasterlabel(string tcMstLblxmlfile)
        {
            // The XML file is read from the download folder, and only its first table is used; it
            // must have labelid and caption columns.
            var file = new DataSet();
            file.ReadXml(getDownloadPath(SafeFileName(tcMstLblxmlfile, ""), false));
            // Each row is upserted per firm and labelid, so an existing caption is replaced.
            int saved = file.Tables[0].Rows.Cast<DataRow>().Sum(r => ExecuteNonQuery("insert into labelidentifier (firmnumber, labelid, caption) values (:firm, :id, :caption) " +
                "on conflict (firmnumber, labelid) do update set caption = excluded.caption", Param(":firm", User.FirmNumber), Param(":id", r["labelid"]), Param(":caption", r["caption"])));
            return saved + " label(s) saved";
        }

        /// <summary>Online trades' quantity and volume per client and exchange; with tnStrikepriceplusprem 1 an option's strike price is added to its premium.</summary>
        DataTable Volume(Int32 tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter, Int32 tnStrikepriceplusprem, string tcClientCode)
        {
            // Quantities count as absolute values, and the strike price is added to the rate only
            // when :prem is 1. For example, quantity -10, rate 100 and strike 50 give 10 × 150 =
            // 1500. Quotes and spaces are stripped from the exchange filter, so "'NSE', 'BSE'"
            // becomes "NSE,BSE".
            return GetDataTable("select t.clientcode, t.exchangecode, sum(abs(t.quantity)) quantity, round(sum(abs(t.quantity) * (t.rate + " +
                "case when :prem = 1 then coalesce(t.strikeprice, 0) else 0 end)), 2) volume from trades t where t.firmnumber = :firm and t.online and (:entire = 1 or t.tradedate between :from and :to) and (:exch = '' or t.exchangecode = any(string_to_array(:exch, ','))) " +
                "and :client in ('', t.clientcode) group by 1, 2 order by 1, 2", Param(":prem", tnStrikepriceplusprem), Param(":firm", User.FirmNumber), Param(":entire", tnEntiredates),
                Param(":from", tdStartdate.Date), Param(":to", tdEnddate.Date), Param(":exch", (tcExchangefilter ?? "").Replace("'", "").Replace(" ", "")), Param(":client", tcClientCode ?? ""));
        }

        public clsZipFile getInternetTradingvolume(Int32 tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter, Int32 tnStrikepriceplusprem, string tcClientCode)
        {
            return ToZipFile(Volume(tnEntiredates, tdStartdate, tdEnddate, tcExchangefilter, tnStrikepriceplusprem, tcClientCode));
        }

        public clsZipFile getDosInternetTradingvolume(Int32 tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, string tcExchangefilter, Int32 tnFileType, Int32 tncopies, string tcfilename, Int32 tnStrikepriceplusprem, out string p_OutputType)
        {
            // The file version passes an empty client code, so every client is included.
            return PrintFile(Volume(tnEntiredates, tdStartdate, tdEnddate, tcExchangefilter, tnStrikepriceplusprem, ""), tcfilename, tnFileType, "InternetTradingVolume", null, out p_OutputType, null, tncopies);
        }
    }
}
