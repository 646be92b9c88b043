/*
 * Builds introducer-wise monthly MIS reports by reusing the franchisee report code. Each public
 * method passes the column expression c.introducercode as the first argument to the inherited
 * Monthly, together with its own filters. The brokerage-slab variants pack their six slab values
 * into an array and pass 1 in the stock-price position.
 */
using System;
using Model;

namespace BLL
{
    public class BLLIntroducerMISRpt : BLLFranchiseeMISRpt
    {
        public BLLIntroducerMISRpt(modUser user) : base(user) { }

        /// <summary>
        /// SQL column expression handed to every Monthly call below, so all four reports group or
        /// filter on the client's introducer code.
        /// </summary>
        const string Introducer = "c.introducercode";

        public clsZipFile Introbrokmth(string firms, DateTime from, DateTime to, string branches, string products, int stkPrice)
            => Monthly(Introducer, firms, from, to, branches, products, stkPrice);

        /// <summary>
        /// The six slab values go to Monthly in the order b1 to b6, with the stock-price argument
        /// fixed at 1.
        /// </summary>
        public clsZipFile Introbrokcompmth(string firms, DateTime from, DateTime to, string branches, string products, double b1, double b2, double b3, double b4, double b5, double b6)
            => Monthly(Introducer, firms, from, to, branches, products, 1, new[] { b1, b2, b3, b4, b5, b6 });

        /// <summary>
        /// Same call as Introbrokmth except for the named cross flag.
        /// </summary>
        public clsZipFile Introcrossmonth(string firms, DateTime from, DateTime to, string branches, string products, int stkPrice)
            => Monthly(Introducer, firms, from, to, branches, products, stkPrice, cross: true);

        /// <summary>
        /// Same arguments as Introbrokcompmth plus a trailing positional true.
        /// </summary>
        public clsZipFile Introbreakupbrokmth(string firms, DateTime from, DateTime to, string branches, string products, double b1, double b2, double b3, double b4, double b5, double b6)
            => Monthly(Introducer, firms, from, to, branches, products, 1, new[] { b1, b2, b3, b4, b5, b6 }, true);
    }
}
