/*
 * Supplies the exchange names and relative folder paths as compile-time constants. C# copies a
 * const value into each assembly that uses it, so a changed value reaches other assemblies only
 * when they are rebuilt.
 */
namespace Model
{
    /// <summary>Exchange names and the folders of the exchange file site the imports fetch from.</summary>
    public static class TradeLabFileVariables
    {
        public const string NSE = "NSE";
        public const string MCX = "MCX";
        /// <summary>
        /// A bare folder name with no exchange prefix, unlike the paths below it.
        /// </summary>
        public const string BodShortPath = "BOD";
        /// <summary>
        /// These paths use forward slashes and have no leading or trailing slash, so a base path
        /// they are joined onto must supply its own separator.
        /// </summary>
        public const string NSECMNonPopulateScripPath = "NSE/CM/NonPopulateScrip";
        public const string NSESnapPeakPath = "NSE/SnapPeak";
        public const string BSESnapPeakPath = "BSE/SnapPeak";
        public const string MCXSnapPeakPath = "MCX/SnapPeak";
        public const string MCXSXSnapPeakPath = "MCXSX/SnapPeak";
        public const string BSEProvisionalMarginDownloadPath = "BSE/ProvisionalMargin";
        public const string NSEMCXProvisionalMarginDownloadPath = "NSEMCX/ProvisionalMargin";
        public const string MCXSXProvisionalMarginDownloadPath = "MCXSX/ProvisionalMargin";
    }
}
