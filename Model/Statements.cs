namespace Model
{
    /// <summary>The import services' reply texts; a list file's name starts with SuccessfulMessage.</summary>
    public static class Statements
    {
        public const string SuccessfulMessage = "NDT";
        public const string ErrorStatement = "Error : {0}{1}{2}";
        public const string DonotExistWebPath = "File path doesn't exist in server.";
        public const string ImportIncorrectFilePath = "File not found on the exchange file site: ";
        public const string FTPcredentialsErrorPath = "Could not sign in to the exchange file site.";
    }
}
