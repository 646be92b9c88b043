/*
 * Reads a liquidation letter's extra detail lines and maintains each firm's layouts with their
 * footers. Add, change and delete all go through SaveFooter, which hands SaveByAction one
 * statement per action letter along with a shared set of parameters. The layout readers return the
 * rows, only code and name, or one "code|name|footer" text.
 */
using System;
using System.Linq;
using Model;

namespace BLL
{
    public class balLiquidation : bllBase
    {
        public balLiquidation(modUser user) : base(user)
        {
        }

        /// <summary>The letter's detail lines that start on the date, for the user state.</summary>
        public clsZipFile GetLiqLetterExtraDetails(DateTime tdStartDate, string tcLetterName, string tcUserState)
        {
            // A null letter name or user state is matched as "". The date parameter is cast to
            // date.
            return ToZipFile(GetDataTable("select lineno, detail from liqletterdetail where firmnumber = :firm and lettername = :letter and startdate = cast(:d as date) and userstate = :state order by lineno",
                Param(":firm", User.FirmNumber), Param(":letter", tcLetterName ?? ""), Param(":d", tdStartDate), Param(":state", tcUserState ?? "")));
        }

        /// <summary>Adds ('A'), changes ('E') or deletes ('D') a layout's footer.</summary>
        string SaveFooter(string action, string code, string name, string footer)
        {
            // The insert does nothing if the layout already exists, so adding never overwrites
            // one. A null name or footer is stored as NULL.
            return SaveByAction("Layout " + code, action,
                "insert into liqlayout (firmnumber, layoutcode, layoutname, footer) values (:firm, :code, :name, :footer) on conflict do nothing",
                "update liqlayout set layoutname = :name, footer = :footer where firmnumber = :firm and layoutcode = :code",
                "delete from liqlayout where firmnumber = :firm and layoutcode = :code",
                Param(":firm", User.FirmNumber), Param(":code", code ?? ""), Param(":name", (object)name ?? DBNull.Value), Param(":footer", (object)footer ?? DBNull.Value));
        }

        public string DeleteFooterDetail(string lcLayoutCode)
        {
            // The delete statement uses only firm and code, so the nulls passed for name and
            // footer are not used.
            return SaveFooter("D", lcLayoutCode, null, null);
        }

        public clsZipFile GetFooterDetail(string lcLayoutCode)
        {
            // A null code becomes "".
            return ToZipFile(GetList<Liquidation>("select layoutcode, layoutname, footer from liqlayout where firmnumber = :firm and layoutcode = :code",
                Param(":firm", User.FirmNumber), Param(":code", lcLayoutCode ?? "")));
        }

        public clsZipFile GetLayoutName()
        {
            return ToZipFile(GetDataTable("select layoutcode, layoutname from liqlayout where firmnumber = :firm order by layoutcode", Param(":firm", User.FirmNumber)));
        }

        /// <summary>The firm's layouts, one line each: "code|name|footer".</summary>
        public string GetLiqLayoutDetail()
        {
            // A null footer joins as empty text, so such a line ends in "|".
            return string.Join(Environment.NewLine, GetList<Liquidation>("select layoutcode, layoutname, footer from liqlayout where firmnumber = :firm order by layoutcode",
                Param(":firm", User.FirmNumber)).Select(l => l.LayoutCode + "|" + l.LayoutName + "|" + l.Footer));
        }

        public string SaveFooterDetail(Liquidation LiquidationSC)
        {
            return SaveFooter("A", LiquidationSC.LayoutCode, LiquidationSC.LayoutName, LiquidationSC.Footer);
        }

        public string UpdateFooterDetail(Liquidation LiquidationSC)
        {
            return SaveFooter("E", LiquidationSC.LayoutCode, LiquidationSC.LayoutName, LiquidationSC.Footer);
        }
    }
}
