/*
 * Defines an empty report layout. It has a detail band with no controls plus top and bottom margin
 * bands, each 100 units high.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraReports.UI;

namespace FenraTo.Web
{
    public class TestReport5 : DevExpress.XtraReports.UI.XtraReport
    {
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private System.ComponentModel.IContainer components = null;

        public TestReport5()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the component container when the report is disposed, then lets the base report
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.TopMargin.HeightF = 100F;
            this.BottomMargin.HeightF = 100F;
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
