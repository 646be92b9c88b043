namespace Qwery.Language
{
    /// <summary>The texts the services put in their mails.</summary>
    public static class Labels
    {
        /// <summary>The line that opens a mail's signature block.</summary>
        public const string signature = "Regards,";
    }
}
