// Stand-in for the DevExpress report library (a renderer, which can't be had here): only the names the project
// uses. Nothing is rendered (ExportToPdf writes the rows as text); the report files add the members they call as they come into the build.
namespace DevExpress.XtraReports.UI
{
    using System.Collections.Generic;

    /// <summary>A report: a component holding its bands, parameters and data source. Nothing prints it, so no row is ever being printed.</summary>
    public class XtraReport : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize
    {
        public object DataSource { get; set; }
        public Parameters.ParameterCollection Parameters { get; } = new Parameters.ParameterCollection();
        public List<Band> Bands { get; } = new List<Band>();

        public object GetCurrentRow()
        {
            return null;
        }

        /// <summary>Nothing is laid out: the file at path holds the data source's rows, a line each, their members' values.</summary>
        public void ExportToPdf(string path)
        {
            var lines = new List<string>();
            foreach (object row in DataSource as System.Collections.IEnumerable ?? new object[0])
                lines.Add(string.Join(" ", System.Linq.Enumerable.Select(row.GetType().GetProperties(), p => System.Convert.ToString(p.GetValue(row)))));
            System.IO.File.WriteAllLines(path, lines);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class Band
    {
        public float HeightF { get; set; }
    }

    public class DetailBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class GroupHeaderBand : Band { }

    /// <summary>A control of a band: what it shows.</summary>
    public class XRControl
    {
        public string Text { get; set; }
    }

    public class XRTable : XRControl { }
    public class XRTableRow : XRControl { }
    public class XRTableCell : XRControl { }
    public class XRPictureBox : XRControl { }
    public class XRRichText : XRControl { }
    public class XRPageBreak : XRControl { }
}

namespace DevExpress.XtraReports.Parameters
{
    /// <summary>A report parameter: its name and value.</summary>
    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ParameterCollection : System.Collections.Generic.List<Parameter>
    {
        public Parameter this[string name] => Find(p => p.Name == name);
    }
}

namespace DevExpress.XtraReports.Service
{
    /// <summary>The report viewer's service, which the renderer would serve; the project's report services derive from it.</summary>
    public class ReportService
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

namespace DevExpress.Data.Filtering
{
    /// <summary>Holds the namespace that the services' using lines name; they call nothing in it.</summary>
    public static class FilteringNamespace
    {
    }
}

namespace DevExpress.XtraReports.Web.ClientControls
{
    /// <summary>Holds the namespace that the services' using lines name; they call nothing in it.</summary>
    public static class ClientControlsNamespace
    {
    }
}

namespace DevExpress.XtraReports.Wizard
{
    /// <summary>Holds the namespace that the pages' using lines name; they call nothing in it.</summary>
    public static class WizardNamespace
    {
    }
}
