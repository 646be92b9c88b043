using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace BLL
{
    /// <summary>Square-off of the positions of clients in debit: the debit is covered by selling their stock, the highest value first.</summary>
    public class bllPositionSquareOff : bllBase
    {
        public bllPositionSquareOff(modUser user) : base(user)
        {
        }

        /// <summary>Net long positions up to :posdate (SEBI MTF product :mtf left out or alone), the last rate up to :mkt of scrips traded from :illiq,
        /// the ledger up to :asof (this year's unless :prev 1) less funds in transit; remaining: the debit the scrips before it leave.</summary>
        const string Positions = @"with pos as (select clientcode, scripcode, sum(quantity) netqty from trades where firmnumber = :firm and tradedate <= :posdate
  and (:ignoremtf = 0 or coalesce(productcode, '') <> :mtf) and (:onlymtf = 0 or productcode = :mtf) group by 1, 2 having sum(quantity) > 0),
px as (select distinct on (scripcode) scripcode, rate from trades where segment = 'CM' and tradedate <= :mkt and scripcode in (select scripcode from trades where tradedate between :illiq and :mkt)
  order by scripcode, tradedate desc, tradeid desc),
bal as (select clientcode, sum(amount) - coalesce((select sum(amount) from transitfund f where f.firmnumber = :firm and f.clientcode = l.clientcode and f.funddate = :asof), 0) debit
  from ledger l where firmnumber = :firm and voucherdate <= :asof and (:prev = 1 or coalesce(financialyear, :year) = :year) group by clientcode),
s as (select p.clientcode, p.scripcode, p.netqty, px.rate, b.debit, b.debit - coalesce(sum(p.netqty * px.rate) over (partition by p.clientcode order by {0}
  rows between unbounded preceding and 1 preceding), 0) remaining from pos p join px using (scripcode) join bal b using (clientcode) where px.rate > 0)
";

        OracleParameter[] Binds(DateTime posDate, DateTime asOf, DateTime market, DateTime illiquid, int previousYear, int ignoreMtf, int mtfProduct, int onlyMtf, params OracleParameter[] more)
        {
            return new[] { Param(":firm", User.FirmNumber), Param(":year", User.FinancialYear ?? ""), Param(":posdate", posDate.Date), Param(":asof", asOf.Date), Param(":mkt", market.Date),
                Param(":illiq", illiquid.Date), Param(":prev", previousYear), Param(":ignoremtf", ignoreMtf), Param(":onlymtf", onlyMtf), Param(":mtf", mtfProduct.ToString()) }.Concat(more).ToArray();
        }

        /// <summary>Per client in debit and scrip held on the POA date, the quantity to sell at the market rate to cover the debit; illiquid scrips left out.</summary>
        public clsZipFile PositionSquareOff(DateTime tdCurrentDate, DateTime tdMarketdate, DateTime tdIlliquiddate, DateTime tdPoadate, int tnpreviousyear, int tnIgnoresebimtf, int tnSebimtfproductcode, int tnOnlySebimtf)
        {
            return ToZipFile(GetDataTable(string.Format(Positions, "p.netqty * px.rate desc, p.scripcode") + "select s.clientcode, c.clientname, s.debit, s.scripcode, s.netqty, s.rate, " +
                "least(s.netqty, ceil(s.remaining / s.rate)) as sqoffqty from s left join clientmaster c on c.firmnumber = :firm and c.clientcode = s.clientcode where s.remaining > 0 order by 1, 4",
                Binds(tdPoadate, tdCurrentDate, tdMarketdate, tdIlliquiddate, tnpreviousyear, tnIgnoresebimtf, tnSebimtfproductcode, tnOnlySebimtf)));
        }

        /// <summary>Clients with a debit of at least tnMinSquareoffdebit sell enough, tnBelowmktpercent below market, after brokerage, to cover it;
        /// tcSqoffmethod L sells the lowest value first, S by scrip, else the highest.</summary>
        public clsZipFile AutoPositionSquareoff(DateTime tdTrandate, DateTime tdMarketdate, double tnMinbrokerage, double tnBrokpercent, double tnBelowmktpercent, string tcSqoffmethod, int tnMinSquareoffdebit, int tnPreviousyear, int tnIgnoresebimtf, int tnSebimtfproductcode)
        {
            string method = (tcSqoffmethod ?? "").Trim().ToUpperInvariant();
            string order = method.StartsWith("L") ? "p.netqty * px.rate, p.scripcode" : method.StartsWith("S") ? "p.scripcode" : "p.netqty * px.rate desc, p.scripcode";
            return ToZipFile(GetDataTable(string.Format(Positions, order) + @", q as (select s.*, round(s.rate * (1 - :below / 100), 4) salerate from s where s.remaining > 0 and s.debit >= :mindebit),
r as (select q.*, least(netqty, ceil(greatest(remaining / (salerate * (1 - :brok / 100)), (remaining + :minbrok) / salerate))) sqoffqty from q where salerate > 0)
select clientcode, scripcode, netqty, rate, salerate, debit, sqoffqty, round(greatest(sqoffqty * salerate * :brok / 100, :minbrok), 2) brokerage from r order by 1, 2",
                Binds(tdTrandate, tdTrandate, tdMarketdate, new DateTime(1900, 1, 1), tnPreviousyear, tnIgnoresebimtf, tnSebimtfproductcode, 0, Param(":below", (decimal)tnBelowmktpercent),
                    Param(":mindebit", (decimal)tnMinSquareoffdebit), Param(":brok", (decimal)tnBrokpercent), Param(":minbrok", (decimal)tnMinbrokerage))));
        }

        /// <summary>Replaces the date's square-offs with the file's ("client|scrip|quantity|market rate") below market with brokerage; a client selling
        /// less than tnSquareOFFValue is left out unless tnIgnoreAmount is 1.</summary>
        public string AutoPositionSquareOffSave(DateTime tdDfTranDate, double tnMinBrok, double tnBrokPercentage, double tnSquareOFFValue, double tnBelowMktPercentage, string tcSquareOFFMethod, int tnIgnoreAmount, string lcXmlFileName)
        {
            var rows = ReadUpload(lcXmlFileName).Select(f => new { Client = f[0].Trim(), Scrip = f[1].Trim(), Qty = decimal.Parse(f[2], CultureInfo.InvariantCulture),
                Rate = Math.Round(decimal.Parse(f[3], CultureInfo.InvariantCulture) * (1 - (decimal)tnBelowMktPercentage / 100), 4) }).ToList();
            var saved = rows.Where(r => tnIgnoreAmount == 1 || rows.Where(o => o.Client == r.Client).Sum(o => o.Qty * o.Rate) >= (decimal)tnSquareOFFValue).ToList();
            ExecuteNonQuery("delete from autosquareoff where firmnumber = :firm and trandate = :d", Param(":firm", User.FirmNumber), Param(":d", tdDfTranDate.Date));
            foreach (var r in saved)
                ExecuteNonQuery("insert into autosquareoff values (:firm, :d, :client, :scrip, :qty, :rate, round(greatest(:qty * :rate * :brok / 100, :minbrok), 2), :method)",
                    Param(":firm", User.FirmNumber), Param(":d", tdDfTranDate.Date), Param(":client", r.Client), Param(":scrip", r.Scrip), Param(":qty", r.Qty), Param(":rate", r.Rate),
                    Param(":brok", (decimal)tnBrokPercentage), Param(":minbrok", (decimal)tnMinBrok), Param(":method", tcSquareOFFMethod ?? ""));
            return saved.Count + " square-off(s) saved, " + (rows.Count - saved.Count) + " below the square-off value";
        }

        /// <summary>Replaces the date's funds in transit with the file's "client|amount" lines; lines without a number are left out.</summary>
        public string InsertTransitFunds(string fileName, DateTime fundDate)
        {
            var lines = ReadUpload(fileName);
            decimal amount = 0;
            ExecuteNonQuery("delete from transitfund where firmnumber = :firm and funddate = :d", Param(":firm", User.FirmNumber), Param(":d", fundDate.Date));
            int good = lines.Count(f => f.Length > 1 && decimal.TryParse(f[1], NumberStyles.Number, CultureInfo.InvariantCulture, out amount) && ExecuteNonQuery(
                "insert into transitfund values (:firm, :d, :client, :amount)", Param(":firm", User.FirmNumber), Param(":d", fundDate.Date), Param(":client", f[0].Trim()), Param(":amount", amount)) > 0);
            return good + " row(s) imported, " + (lines.Count - good) + " bad";
        }

        /// <summary>The square-offs saved for the date against the day's sales: proposed, sold and still to sell.</summary>
        public clsZipFile Autoposreconcile(DateTime tdTrandate)
        {
            return ToZipFile(GetDataTable("select a.clientcode, a.scripcode, a.quantity as proposed, coalesce(t.sold, 0) as sold, a.quantity - coalesce(t.sold, 0) as pending, a.method from autosquareoff a " +
                "left join (select clientcode, scripcode, -sum(quantity) sold from trades where firmnumber = :firm and tradedate = :d and quantity < 0 group by 1, 2) t using (clientcode, scripcode) " +
                "where a.firmnumber = :firm and a.trandate = :d order by 1, 2", Param(":firm", User.FirmNumber), Param(":d", tdTrandate.Date)));
        }

        public clsZipFile getproduct()
        {
            return ToZipFile(GetDataTable("select productcode, productname, optiontype from productmaster order by 1"));
        }
    }
}
