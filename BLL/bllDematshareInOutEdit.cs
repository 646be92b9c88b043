/*
 * Lists demat in/out rows of kind 'D' totalled by client, scrip, transaction date and transaction
 * type, fetches the rows of one such group, and writes back edits and deletions to those rows.
 * getDematShareEditionDet gives the summary. A chosen summary row goes to
 * getDematShareEditionDetZoom for its rows by transid, and then back to SaveDematShareEditionDet
 * together with the edited and removed rows. Every statement is limited to the current user's firm
 * number.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    /// <summary>Demat in/out rows edited: listed per client, scrip, date and side, a group's rows, and those rows saved or deleted.</summary>
    public class bllDematshareInOutEdit : bllBase
    {
        public bllDematshareInOutEdit(modUser user) : base(user)
        {
        }

        /// <summary>Updates the edited rows (quantity and DP account) and deletes the removed ones, all of the header row's client and scrip.</summary>
        public string SaveDematShareEditionDet(DematshareInOutEditDet listDematEdititionparam, List<DematshareInOutEditDetZoom> listDematEditition, modDematshareInOutEdit param, List<DematshareInOutEditDetZoom> listdeleteditems)
        {
            // Each update or delete must match the row's transid and also the header's client and
            // scrip, so a transid of another client or scrip changes nothing and adds nothing to
            // the counts.
            const string where = " where firmnumber = :firm and kind = 'D' and transid = :id and clientcode = :cl and scripcode = :sc";
            int saved = 0, deleted = 0;
            // A null list is treated as empty. All updates run before any delete, and each count
            // adds up what ExecuteNonQuery returns.
            foreach (DematshareInOutEditDetZoom row in listDematEditition ?? new List<DematshareInOutEditDetZoom>())
                saved += ExecuteNonQuery("update dematinout set quantity = :qty, dpid = :dpid, beneficiaryid = :ben" + where, Param(":firm", User?.FirmNumber), Param(":id", row.TransId),
                    Param(":cl", listDematEdititionparam.ClientCode), Param(":sc", listDematEdititionparam.ScripCode), Param(":qty", row.Quantity), Param(":dpid", row.DpId), Param(":ben", row.BeneficiaryId));
            foreach (DematshareInOutEditDetZoom row in listdeleteditems ?? new List<DematshareInOutEditDetZoom>())
                deleted += ExecuteNonQuery("delete from dematinout" + where, Param(":firm", User?.FirmNumber), Param(":id", row.TransId),
                    Param(":cl", listDematEdititionparam.ClientCode), Param(":sc", listDematEdititionparam.ScripCode));
            // For example, three edited rows of which one matches nothing, plus one deleted row,
            // give "2 row(s) saved, 1 deleted".
            return saved + " row(s) saved, " + deleted + " deleted";
        }

        public clsZipFile getDematShareEditionDet(modDematshareInOutEdit param)
        {
            // A null or empty client, scrip or type becomes '' and turns its filter off. Both
            // dates are cut to the day and the range includes both ends. rowcount is how many rows
            // the zoom will return for the group.
            return ToZipFile(GetDataTable(@"select clientcode, scripcode, transdate, trantype, sum(quantity) as quantity, count(*) as rowcount from dematinout
 where firmnumber = :firm and kind = 'D' and transdate between :sd and :ed and (:cl = '' or clientcode = :cl) and (:sc = '' or scripcode = :sc) and (:tt = '' or trantype = :tt)
 group by clientcode, scripcode, transdate, trantype order by transdate, clientcode, scripcode, trantype",
                Param(":firm", User?.FirmNumber), Param(":sd", param.FromDate.Date), Param(":ed", param.ToDate.Date), Param(":cl", param.ClientCode ?? ""),
                Param(":sc", param.ScripCode ?? ""), Param(":tt", param.TranType ?? "")));
        }

        public clsZipFile getDematShareEditionDetZoom(DematshareInOutEditDet listDematEditition)
        {
            // Matches the group's four keys exactly, with the date cut to the day as in the
            // summary, so the rows returned add up to that summary line.
            return ToZipFile(GetList<DematshareInOutEditDetZoom>(@"select transid, quantity, dpid, beneficiaryid from dematinout
 where firmnumber = :firm and kind = 'D' and clientcode = :cl and scripcode = :sc and transdate = :td and trantype = :tt order by transid",
                Param(":firm", User?.FirmNumber), Param(":cl", listDematEditition.ClientCode), Param(":sc", listDematEditition.ScripCode),
                Param(":td", listDematEditition.TransDate.Date), Param(":tt", listDematEditition.TranType)));
        }
    }
}
