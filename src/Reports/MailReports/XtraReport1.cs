/*
 * Renders a DevExpress report over a list of Model.Contract objects loaded from a serialized file.
 * When the report asks for data, the DataSourceDemanded handler reads a file path from a report
 * parameter, deserializes the file's bytes through Serialization.Server and binds the resulting
 * list as the DataSource. As each row prints, two BeforePrint handlers rewrite cell text. One
 * turns the contract's BuySell code into one of two display strings from StringTable, and the
 * other replaces a numeric cell's text with its absolute value. The table, row and cell fields are
 * the layout controls, and the components container is released in Dispose.
 */
using App.Packaging;
using DevExpress.XtraReports.UI;
namespace FenraTo.Web.Reports.MailReports
{
    public partial class XtraReport1 : DevExpress.XtraReports.UI.XtraReport
    {
        // Fields
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        /// <summary>
        /// Eight tables, XRTable1 to XRTable8, with their rows and cells make up the printed
        /// layout; the handlers in this class touch only XRTableCell36 and XRTableCell98 directly.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable XRTable1;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell1;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell2;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell3;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell4;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow2;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell5;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell6;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell7;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell8;
        private DevExpress.XtraReports.UI.XRTable XRTable2;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow3;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell9;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell10;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell11;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell12;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell13;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell14;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow4;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell15;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell16;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell17;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell18;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell19;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell20;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow5;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell21;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell22;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell23;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell24;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell25;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell26;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow6;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell27;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell28;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell29;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell30;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell31;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell32;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow7;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell33;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell34;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell35;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell36;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell37;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell38;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow8;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell39;
        private DevExpress.XtraReports.UI.XRTable XRTable3;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow9;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell40;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow10;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell41;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow11;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell42;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow12;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell43;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow13;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell44;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow14;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell45;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow15;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell46;
        private DevExpress.XtraReports.UI.XRTable XRTable4;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow16;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell47;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow17;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell48;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell49;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell50;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell51;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow18;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell52;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell53;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell54;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell55;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        private DevExpress.XtraReports.UI.XRTable XRTable5;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow19;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell56;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell57;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell58;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow20;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell59;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell60;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell61;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow21;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell62;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell63;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell64;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow22;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell65;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell66;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow23;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell67;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell68;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell69;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell70;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow24;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell71;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell72;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell73;
        private DevExpress.XtraReports.UI.XRTable XRTable6;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow25;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell74;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell75;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow26;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell76;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell77;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell78;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell79;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow27;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell80;
        private DevExpress.XtraReports.UI.XRTable XRTable7;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow28;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell81;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow29;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell82;
        private DevExpress.XtraReports.UI.XRPictureBox XRPictureBox1;
        private DevExpress.XtraReports.Parameters.Parameter Parameter1;
        /// <summary>
        /// pCurrDate is the only public parameter field, so code that creates the report can set
        /// its Value directly without going through the Parameters collection.
        /// </summary>
        public DevExpress.XtraReports.Parameters.Parameter pCurrDate;
        private DevExpress.XtraReports.UI.XRRichText XRRichText1;
        private DevExpress.XtraReports.UI.XRTable XRTable8;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow30;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell83;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell84;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell85;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell86;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell87;
        private DevExpress.XtraReports.UI.XRPageBreak XRPageBreak1;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow31;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell88;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell89;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell90;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell91;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell92;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell93;
        private DevExpress.XtraReports.UI.XRTableRow XRTableRow32;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell94;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell95;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell96;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell97;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell98;
        private DevExpress.XtraReports.UI.XRTableCell XRTableCell99;
        /// <summary>
        /// Container for non-visual components; it may be null, which Dispose checks before
        /// disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        // Constructors
        public XtraReport1()
        {
            // Populates the control and parameter fields declared above; the handlers below read
            // those fields, so this call has to run before the report is used.
            this.InitializeComponent();
        }

        private void XtraReport1_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// DevExpress raises this when the report needs its data, before any rows are printed. If
        /// the parameter string is empty, DataSource is left unchanged and the report prints with
        /// whatever source it already had.
        /// </summary>
        private void XtraReport1_DataSourceDemanded(object sender, System.EventArgs e)
        {
            // The parameter is looked up by a name read from StringTable, and its Value must be
            // non-null because ToString is called on it directly; the resulting string is treated
            // as a file system path.
            string strPendingContractXML = (this.Parameters[StringTable.ReadString(30396)].Value).ToString();
            if (!string.IsNullOrEmpty(strPendingContractXML))
            {
                System.Collections.Generic.List<Model.Contract> lstContract = new System.Collections.Generic.List<Model.Contract>();
                // ReadAllBytes loads the whole file into memory and throws if the path cannot be
                // read. The as cast yields null when the deserialized object is not a
                // List<Model.Contract>, and that null then becomes the DataSource.
                lstContract = Serialization.Server.Deserialize(System.IO.File.ReadAllBytes(strPendingContractXML)) as System.Collections.Generic.List<Model.Contract>;
                // Each list element becomes one detail row, and GetCurrentRow in the cell handlers
                // returns these Contract objects.
                this.DataSource = lstContract;
            }
        }

        /// <summary>
        /// Runs before XRTableCell36 prints on each row and overrides whatever text the cell held.
        /// </summary>
        private void XRTableCell36_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // GetCurrentRow returns the data object for the row being printed; when it is not a
            // Contract the cast gives null, and the cell keeps its existing text.
            Model.Contract contract = this.GetCurrentRow() as Model.Contract;
            if (contract != null)
            {
                // BuySell must be non-null here. Trimming and upper-casing make the comparison
                // ignore padding and case, so " x " is compared as "X". A match shows one
                // StringTable text, and every other value, including an empty one, shows the
                // other.
                this.XRTableCell36.Text = contract.BuySell.Trim().ToUpper() == StringTable.ReadString(38823) ? StringTable.ReadString(42002) : StringTable.ReadString(41945);
            }
        }

        /// <summary>
        /// Turns XRTableCell98 into an unsigned number based on the text the cell already holds for
        /// the current row.
        /// </summary>
        private void XRTableCell98_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.XRTableCell98.Text = System.Math.Abs(System.Convert.ToDouble(
                (this.XRTableCell98.Text.Trim() == string.Empty) ? string.Concat(StringTable.ReadString(1286), this.XRTableCell98.Text) : this.XRTableCell98.Text
            )).ToString();
        }

        /// <summary>
        /// Standard dispose pattern: the components container is released only when disposing is
        /// true, meaning a call from Dispose() rather than a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // The base report is disposed in every case, after the components, so its bands and
            // controls are released last.
            base.Dispose(disposing);
        }
    }
}
