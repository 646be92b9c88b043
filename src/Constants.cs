/*
 * Holds the string constants that the job pages share, so query keys, job names, status words and
 * the error codes they look for are written once.
 */
namespace FenraTo.Web
{
    /// <summary>The job pages' query keys, job names and status texts.</summary>
    public static class Constants
    {
        /// <summary>
        /// Page query keys: a value here must match the key that the receiving page reads.
        /// </summary>
        public const string QueryStr = "QueryStr";
        public const string QueryStr2 = "QueryStr2";
        public const string SpanInterestCalculation = "SpanInterestCalculation";
        public const string BSECM = "BSECM";
        public const string UserCredentialsMissing = "User credentials missing";
        public const string SUCCESS = "SUCCESS";
        public const string FINISHED = "FINISHED";
        public const string ERRORSTR = "ERROR";
        /// <summary>
        /// Codes matched against error texts as they appear there, prefix and hyphen included.
        /// </summary>
        public const string ORA_02049 = "ORA-02049";
        public const string ORA_00001 = "ORA-00001";
    }

    /// <summary>The culture and the setting names the span-interest job reads.</summary>
    public static class bllConstants
    {
        public const string CultureInfo_EN_GB = "en-GB";
        public const string SpanInterestURL = "SpanInterestURL";
        public const string InterestToDate = "InterestToDate";
        public const string SpanInterestLocalPath = "SpanInterestLocalPath";
    }
}
