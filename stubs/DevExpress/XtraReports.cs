// Stand-in for the DevExpress report library (a renderer, which can't be had here): only the names the project
// uses. Nothing is rendered; the report files add the members they call as they come into the build.
namespace DevExpress.XtraReports.UI
{
    /// <summary>A report; the project's report classes derive from it.</summary>
    public class XtraReport
    {
    }
}

namespace DevExpress.XtraReports.Service
{
    /// <summary>Holds the namespace that the services' using lines name; they call nothing in it.</summary>
    public static class ServiceNamespace
    {
    }
}

namespace DevExpress.XtraPrinting
{
    /// <summary>Holds the namespace that the services' using lines name; they call nothing in it.</summary>
    public static class PrintingNamespace
    {
    }
}

namespace DevExpress.XtraPrintingLinks
{
    /// <summary>Holds the namespace that the services' using lines name; they call nothing in it.</summary>
    public static class PrintingLinksNamespace
    {
    }
}

namespace DevExpress.Compression
{
    /// <summary>Holds the namespace that the services' using lines name; they call nothing in it.</summary>
    public static class CompressionNamespace
    {
    }
}
