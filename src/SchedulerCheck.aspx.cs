/*
 * Web page whose submit button runs one of several maintenance routines picked from a drop-down,
 * after building a user model from the credential and firm text boxes. The routines read and
 * rewrite delimited text files on fixed local paths, or call the business layer to upload a server
 * file or fetch a data table, and report results through Response.Write. Export Table turns each
 * fetched row into a comma-separated line and writes it HTML-encoded. An exception inside the
 * dispatch is caught and its message and stack trace are written to the response. Encrypt and
 * Decrypt form a symmetric pair that StringEncodeDecode round-trips on a sample string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Model;
using System.IO;
using System.IO.Compression;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Data;
using System.Data.SqlClient;
using System.Net.Security;
using System.Net.Http;
using System.Net.Http.Headers;
using BLL;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Text;
namespace FenraTo.Web
{
    public class SchedulerCheck : System.Web.UI.Page
    {
        /// <summary>
        /// Server controls bound by id to the page markup; Submit_Click reads the Text of the
        /// drop-down, the credential and firm boxes, CDSLFirmNo and TextBox2.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected DropDownList OptName;
        protected TextBox Username;
        protected TextBox Password;
        protected TextBox Datastr;
        protected TextBox Firmnumber;
        protected TextBox Finyear;
        protected TextBox trdDate;
        protected TextBox trdEndDate;
        protected TextBox Clientcode;
        protected TextBox CDSLFirmNo;
        protected TextBox TextBox1;
        protected TextBox TextBox2;
        protected Button Submit;

        /// <summary>
        /// Nothing runs on load; every action starts from Submit_Click.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
           

           
           
       }

        /// <summary>
        /// Merges 145 numbered files, 0 through 144 inclusive, into one output file that is
        /// overwritten on each run. A missing numbered file throws FileNotFoundException, which
        /// ends the merge and, when called from Submit_Click, is reported by its outer catch.
        /// </summary>
        private void CombineFiles()
        {
            // List of file paths
            var filePaths = BLL.bllBase.getFileDet(@"d:\test\masters", @"*.txt");

            // Output file path
            string outputFilePath = @"d:\test\output.txt";

            // Open the output file for writing
            using (StreamWriter outputWriter = new StreamWriter(outputFilePath))
            {
                // Loop through each file
                for (int i = 0; i <= 144; i++)
                {
                    // No separator sits between number and name, so i = 7 reads
                    // masters\7Dp_Id_Client_Account.txt.
                    string filePath = @"d:\test\masters\" + i.ToString() + @"Dp_Id_Client_Account.txt";
                    
                        using (StreamReader reader = new StreamReader(filePath))
                        {
                            string line;

                            // Read each line in the file and write to the output file
                            while ((line = reader.ReadLine()) != null)
                            {
                                // Each line gains a trailing comma, so "A,B" is written as "A,B,".
                                outputWriter.WriteLine(line + ",");
                            }
                        }
                    
                }
            }
        }

        private string GetDecodedString (byte[] bytes)
        {
            
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Round-trips a fixed sample through Encrypt and Decrypt and writes both the Base64
        /// ciphertext and the recovered text to the response.
        /// </summary>
        private void StringEncodeDecode()
        {
            byte[] originalBytes = Encoding.UTF8.GetBytes("This text needs to be converted in bytes");
            byte[] key = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==");

            // The sample is 40 UTF-8 bytes; PKCS7 pads it to 48, the next multiple of the 16-byte
            // block.
            byte[] encodedBytes = Encrypt(originalBytes, key);
            var base64Str = Convert.ToBase64String(encodedBytes);
            Response.Write("Encoded bytes " + base64Str);

            byte[] decodedBytes = Decrypt(encodedBytes, key);
            Response.Write("Decoded bytes " + GetDecodedString(decodedBytes));
        }
        /// <summary>
        /// Rijndael with a 128-bit block in ECB mode, so each 16-byte block is encrypted
        /// independently and no IV is involved; the output length is the input rounded up to a
        /// whole block, and a full extra block is added when the input is already aligned.
        /// </summary>
        public byte[] Encrypt(byte[] data, byte[] key)
        {
            using (RijndaelManaged myRijndael = new RijndaelManaged())
            {
                myRijndael.KeySize = 256;
                myRijndael.BlockSize = 128;
                myRijndael.Key = key;
                myRijndael.Padding = PaddingMode.PKCS7;
                myRijndael.Mode = CipherMode.ECB;
                var encryptor = myRijndael.CreateEncryptor();
                return encryptor.TransformFinalBlock(data, 0, data.Length);
            };
        }

        /// <summary>
        /// Needs the same key, block size, mode and padding as Encrypt; the final transform strips
        /// the PKCS7 padding, so the 48 bytes from the sample come back as the original 40.
        /// </summary>
        private byte[] Decrypt(byte[] data, byte[] key)
        {
            using (RijndaelManaged myRijndael = new RijndaelManaged())
            {
                myRijndael.KeySize = 256;
                myRijndael.BlockSize = 128;
                myRijndael.Key = key;
                myRijndael.Padding = PaddingMode.PKCS7;
                myRijndael.Mode = CipherMode.ECB;
                var decryptor = myRijndael.CreateDecryptor();
                return decryptor.TransformFinalBlock(data, 0, data.Length);
            };

        }

        /// <summary>
        /// Validates the server certificate.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certification"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        public bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Returns true only when the platform's own checks reported no policy errors, so a
            // chain or name mismatch rejects the certificate.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Reads every line of filenames.txt and writes only its first comma-separated field to
        /// output.txt, so "a.txt,12,x" becomes "a.txt"; a line without a comma is kept whole and an
        /// empty line stays empty.
        /// </summary>
        private  void RemoveLastLineFromFiles()
        {
            string filePath = @"d:\test\filenames.txt";

            string destinationPath = @"d:\test\output.txt";


            string[] rows = System.IO.File.ReadAllLines(@filePath);

            var fileLine = new List<string>();
            var myData = ""; 
            for (int i = 0, index = 0; index < rows.Count(); index++)
            {
                var dataRow = rows[index].Split(',');
                i++;
                fileLine.Add(dataRow[0]);
                    
            }
                // Overwrites output.txt, the same file CombineFiles writes, so whichever runs last
                // wins.
                System.IO.File.WriteAllLines(@destinationPath, fileLine.ToArray());
        }
        /// <summary>
        /// Copies a CSV while dropping any line that contains either broker marker. Matching is by
        /// substring, so "BSE_FO_WO Broker50" is dropped too because it contains "BSE_FO_WO
        /// Broker5".
        /// </summary>
        void Test1()
        {
            string filePath = @"C:\Test\READ.11094 - BRBF - BSE_EQ_WO Broker 020 - 28_12_2322.csv";


            string destinationPath = @"D:\temp\test.csv";


            string[] lines = System.IO.File.ReadAllLines(@filePath);

            var myList = new List<string>();

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                if (!line.Contains("BSE_FO_WO Broker5") && !line.Contains("BSE_FO_WO Broker061"))
                {
                    myList.Add(line);
                }
                
            }
            System.IO.File.WriteAllLines(destinationPath, myList.ToArray());
        }

        /// <summary>
        /// Walks every CSV under the folder, including subfolders, and patches the row two lines
        /// below the first "RB_rb_code_active" marker that qualifies.
        /// </summary>
        void Test()
        {
            string filePath = @"C:\Derivatives BackUp before 14_12_2022(19-12-2022)";
                string[] allfiles = System.IO.Directory.GetFiles(filePath, "*.csv", SearchOption.AllDirectories);

            foreach (var file in allfiles)
            {
                int index = 0;
                string[] rows = System.IO.File.ReadAllLines(file);

                for (int i = 0; i < rows.Count(); i++)
                {

                    var lineValue = rows[i];
                    if (lineValue.Contains("RB_rb_code_active"))
                    {
                        // The value row is assumed to sit two lines after the marker row.
                        var str = rows[i + 2];
                        // "x,true" becomes "x,true,true"; the "true,true" check stops a second run
                        // from appending again.
                        if (str.Contains("true") && !str.Contains("true,true"))
                        {
                            rows[i+2] = str + ",true";
                            System.IO.File.WriteAllLines(file, rows);
                            // The file is rewritten at the first patch and its scan stops, so at
                            // most one row per file is changed.
                            break;
                        }
                    }
                }
            }
            
            
        }




        /// <summary>
        /// Fills a modUser from the form, then dispatches on the drop-down text.
        /// </summary>
        protected void Submit_Click(object sender, EventArgs e)
        {
        modUser objmodUser = new modUser();
            objmodUser.UserName = Username.Text;
            objmodUser.Password = Password.Text;
            objmodUser.DataString = Datastr.Text;
            objmodUser.FirmNumber = Firmnumber.Text;
            objmodUser.FinancialYear = Finyear.Text;
            objmodUser.OleClass = false;

            try
            {
                // Matching is exact and case-sensitive; an unlisted value reaches default and does
                // nothing.
                string optName = OptName.Text;

                switch(optName)
                {
                    case "Web Call":
                        RemoveLastLineFromFiles();
                        Response.Write("Done Web Call");
                        break;
                    case "File Upload":
                        // This inner catch reports upload failures itself, so they never reach the
                        // outer catch.
                        try{
                            new BLL.bllLDClassLibrary(objmodUser).Serverfileupload(this.TextBox2.Text);
                        }
                        catch(Exception ex)
                        {
                            this.Response.Write(ex.Message + "-" + ex.StackTrace);
                        }
                        break;
                    case "Date_26_09_2022":
                        CombineFiles();
                        DataTable dtDocHeader = new DataTable();
                        DataTable dtAccessValidity = new DataTable();
                        string strCurrentAppVersion = string.Empty;
                        if (dtAccessValidity != null && dtAccessValidity.Rows.Count > 0) strCurrentAppVersion = Convert.ToString(dtAccessValidity.Rows[0][0]);
                        foreach (DataRow dtRow in dtDocHeader.Rows)
                        {
                            if (dtDocHeader.Columns.Contains("Client_EMailID")) dtRow["Client_EMailID"] = "www.vendor-site.example; " + "; ;";
                            if (dtDocHeader.Columns.Contains("CURR_CLIENT_VER")) dtRow["CURR_CLIENT_VER"] = strCurrentAppVersion;
                        }
                        break;
                    case "Export Table":
                        // Fetches the table for the CDSL firm number through the business layer,
                        // using the credentials gathered above.
                        DataTable dt2 = new BLL.bllLDClassLibrary(objmodUser).LD_DataTable( CDSLFirmNo.Text);
                        string line = "";
                        foreach (DataRow dtRow in dt2.Rows)
                        {
                            line = "";
                            for(int x = 0; x < dt2.Columns.Count; x++)
                            {
                                // A DBNull cell adds no text but still gets its separator, so a
                                // null middle column yields two adjacent commas.
                                if (!Convert.IsDBNull(dtRow[x]))
                                {
                                    string strData = dtRow[x].ToString();
                                    if (strData.Contains(','))
                                    {
                                        // A value containing a comma is wrapped in double quotes,
                                        // so x,y is written as "x,y".
                                        strData = String.Format("\"{0}\"", strData);

                                        line += strData;
                                    }
                                    else
                                    {
                                        line += dtRow[x].ToString();
                                    }
                                }
                                // A comma goes after every column but the last, so three columns
                                // give two commas.
                                if (x < dt2.Columns.Count - 1)
                                {
                                    line += ",";
                                }
                                    

                            }
                            line += Environment.NewLine;
                            // Each row is HTML-encoded before writing, so the row A,"x,y", is sent
                            // as A,&quot;x,y&quot;, with quotes shown as entities.
                            Response.Write(HttpUtility.HtmlEncode(line));
                            
                        }
                        break;
                    default:
                        break;
                }
                
            }
            catch (Exception ex)
            {
                // Catches failures from every case except File Upload and writes the message and
                // stack trace to the page.
                Response.Write(ex.Message + "-" + ex.StackTrace);
            }
           

        }
    }

   

}
