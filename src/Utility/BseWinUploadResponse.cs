namespace FenraTo.Web.Utility
{
    /// <summary>The answer of an exchange upload; TypePath names the exchange segment its files go under.</summary>
    public class BseWinUploadResponse
    {
        public enum TypePath
        {
            BSE,
            NSE,
            MCDEX,
            NCDEX
        }
    }
}
