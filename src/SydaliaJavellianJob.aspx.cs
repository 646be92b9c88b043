/*
 * Runs an export job when the page is requested, driven by one query-string value that holds the
 * job's parameters joined by a separator. Page_Load splits that value into fields and fills a
 * report model and a user model from them. It calls the business layer's export, which returns the
 * names of three generated files, and copies each file that exists into a target folder named by
 * the last field. Every step is written to a text log through WriteLog. Any exception is written
 * both to the response and to that log.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using App.Packaging;

namespace FenraTo.Web
{
    public class SydaliaJavellianJob : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        string Filename = string.Empty;
        /// <summary>
        /// Filled with firm, year and credentials from the query string. It is passed to the
        /// business-layer object that runs the export.
        /// </summary>
        Model.modUser Session2 = new Model.modUser();
        string SourcepathZip = string.Empty;
        string destinationpathForFolder = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string qr = Request.QueryString[StringTable.ReadString(1615)];
                qr = qr.Replace(StringTable.ReadString(5301), StringTable.ReadString(5241));
                // Filename must be set before the first WriteLog call, because WriteLog builds the
                // log path from it.
                Filename = StringTable.ReadString(12885);
                WriteLog(StringTable.ReadString(6750));
                // The value must contain the field separator; otherwise the page does nothing
                // beyond the log line above.
                if (qr != null && qr != String.Empty && qr.IndexOf(StringTable.ReadString(1921)) >= 0)
                {
                    // Fields are read by position from 0 to 15, so a value with fewer fields
                    // throws IndexOutOfRangeException, which the catch block reports.
                    var data = qr.Split(new string[] { StringTable.ReadString(1921) }, StringSplitOptions.None);
                    // Only the first 10 characters of each date field are parsed, with a fixed
                    // format and culture. Any time part after them is ignored.
                    DateTime dtfrom = System.DateTime.ParseExact(data[6].Substring(0, 10), StringTable.ReadString(2472), new System.Globalization.CultureInfo(StringTable.ReadString(2493)));
                    DateTime dtto = System.DateTime.ParseExact(data[7].Substring(0, 10), StringTable.ReadString(2472), new System.Globalization.CultureInfo(StringTable.ReadString(2493)));
                    // Formats today's date with the same pattern and parses it back, giving
                    // today's date in the same form as the two dates above.
                    DateTime dtledger = System.DateTime.ParseExact(DateTime.Today.ToString(StringTable.ReadString(2472)).Substring(0, 10), StringTable.ReadString(2472), new System.Globalization.CultureInfo(StringTable.ReadString(2493)));

                    Model.ModSydaliaWmsReport objstci = new Model.ModSydaliaWmsReport()
                    {
                        INENTIREDATE = Convert.ToInt32(data[0]),
                        INMODIFIEDDATE = Convert.ToInt32(data[1]),
                        INACTIVECLIENTS = data[2],
                        INWMSFLAG = data[3],
                        INBANKWMSFLAG = data[4],
                        IC2OR3INONE = data[5],
                        IDSTARTDATE = dtfrom,
                        IDENDDATE = dtto,
                        IDLEDGERDATE = dtledger,
                        ICSCHEDULER = data[9],
                    };
                    // Fields 10 to 14 set up the user context that the business layer runs under.
                    Session2.FirmNumber = data[10];
                    Session2.FinancialYear = data[11];
                    Session2.UserName = data[12];
                    Session2.Password = data[13];
                    Session2.DataString = data[14];
                    // Field 15 names the destination folder through a format string. The three
                    // generated files are copied there.
                    SourcepathZip = string.Format(StringTable.ReadString(12912), data[15]);

                    Model.clsZipFile objZip = null;
                    string strMasterFile, Productsfile, Accountsfile, exmsg;

                    //********   WMS report call***********//
                    BLL.bllSydaliaWMSReport bSydaliaWMS = new BLL.bllSydaliaWMSReport(Session2);

                    WriteLog(dtfrom.ToString());
                    WriteLog(StringTable.ReadString(4075));
                    // Returns the three generated file names and a message through out parameters.
                    // The message is logged right after the call.
                    bSydaliaWMS.SpJavelineexport(objstci, out objZip, out Productsfile, out Accountsfile, out strMasterFile, out exmsg);
                    WriteLog(exmsg);
                    WriteLog(StringTable.ReadString(4507));
                    //********   WMS report call***********//

                    string CurrentPath = string.Format(StringTable.ReadString(12919), AppDomain.CurrentDomain.BaseDirectory, StringTable.ReadString(12934));
                    // The generated files are looked for in a fixed folder under the application
                    // base directory.
                    System.IO.FileInfo srcFName = new System.IO.FileInfo(CurrentPath + Productsfile);
                    System.IO.FileInfo srcFNameAcc = new System.IO.FileInfo(CurrentPath + Accountsfile);
                    System.IO.FileInfo srcFNameSch = new System.IO.FileInfo(CurrentPath + strMasterFile);

                    // Creates the destination folder if needed, so the copies below have somewhere
                    // to go.
                    if (!System.IO.Directory.Exists(SourcepathZip))
                        System.IO.Directory.CreateDirectory(SourcepathZip);

                    //********   Zip File *************
                    WriteLog(srcFName.Exists.ToString());
                    WriteLog(srcFNameAcc.Exists.ToString());
                    WriteLog(srcFNameSch.Exists.ToString());
                    if (srcFName.Exists)
                    {
                        string destfilename = BLL.bllBase.PathCombine(SourcepathZip, System.IO.Path.GetFileName(srcFName.ToString()));
                        // File.Copy without overwrite throws if the file is already in the
                        // destination, which ends the job in the catch block.
                        System.IO.File.Copy(srcFName.ToString(), destfilename);
                        WriteLog(StringTable.ReadString(12953));
                    }
                    else
                        WriteLog(SourcepathZip + System.IO.Path.GetFileName(srcFName.ToString()) + StringTable.ReadString(13006));
                    if (srcFNameAcc.Exists)
                    {
                        string destfilename2 = BLL.bllBase.PathCombine(SourcepathZip, System.IO.Path.GetFileName(srcFNameAcc.ToString()));
                        System.IO.File.Copy(srcFNameAcc.ToString(), destfilename2);
                        WriteLog(StringTable.ReadString(13041));
                    }
                    else
                        WriteLog(SourcepathZip + System.IO.Path.GetFileName(srcFNameAcc.ToString()) + StringTable.ReadString(13006));

                    if (srcFNameSch.Exists)
                    {
                        string destfilename3 = BLL.bllBase.PathCombine(SourcepathZip, System.IO.Path.GetFileName(srcFNameSch.ToString()));
                        System.IO.File.Copy(srcFNameSch.ToString(), destfilename3);
                        WriteLog(StringTable.ReadString(13092));
                    }
                    else
                        WriteLog(SourcepathZip + System.IO.Path.GetFileName(srcFNameSch.ToString()) + StringTable.ReadString(13006));
                }
            }
            catch (Exception exp)
            {
                // Writes the exception message into the page output so the caller sees it, and
                // also logs it.
                Response.Write(exp.Message);
                WriteLog(exp.Message);
            }
        }
        private void WriteLog(string alertMessage)
        {
            // Each call opens the log file in append mode and closes it again, so every message
            // becomes one line.
            string FileNameforSending = BLL.bllBase.getDownloadPath("", false) + Filename;
            using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(FileNameforSending, true))
            {
                streamWriter.WriteLine(alertMessage);
            }
        }
    }
}
