/*
 * Holds five string constants for exchange values; being const, each value is compiled into every
 * assembly that reads it.
 */
namespace Model
{
    /// <summary>The exchange values the scheduler's jobs name.</summary>
    public static class ExchangeType
    {
        /// <summary>
        /// Each constant's value is spelled the same as its own name.
        /// </summary>
        public const string BSE = "BSE";
        public const string NSE_EQ = "NSE_EQ";
        public const string NSE_FO = "NSE_FO";
        public const string MCX_COMMODITY = "MCX_COMMODITY";
        public const string NCDEX_COMMODITY = "NCDEX_COMMODITY";
    }
}
