namespace FenraTo.Web
{
    /// <summary>Unpacks the zipped input of the error mail (ErrorMailService); LdUploadService holds one and calls nothing on it.</summary>
    public class Wrapper
    {
    }
}
