using System;
using System.ComponentModel;
using System.Reflection;
using DevExpress.XtraReports.UI;

namespace FenraTo.Web.Reports.MailReports
{
    public partial class XtraReport1
    {
        /// <summary>The designer's part: creates the bands, tables, rows, cells and pictures the report declares, and its two parameters.</summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            foreach (FieldInfo field in typeof(XtraReport1).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (field.FieldType.Namespace.StartsWith("DevExpress.XtraReports"))
                    field.SetValue(this, Activator.CreateInstance(field.FieldType));
            ((ISupportInitialize)this).BeginInit();
            this.Parameter1.Name = "Parameter1";
            this.pCurrDate.Name = "pCurrDate";
            this.Parameters.AddRange(new[] { this.Parameter1, this.pCurrDate });
            this.Bands.AddRange(new Band[] { this.Detail, this.TopMargin, this.BottomMargin, this.GroupHeader1 });
            ((ISupportInitialize)this).EndInit();
        }
    }
}
