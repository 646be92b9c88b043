/*
 * Exposes a per-call WCF service whose operations mostly build a business-layer object around the
 * calling user and pass their arguments straight to it, returning its zipped payloads, strings or
 * out values. The constructor fetches that user once per request into the modUser field, and the
 * forwarding operations hand it to their business objects. The two XML PaymentRequest operations
 * instead build a user from credentials sent in the call. A few methods do their own work:
 * UpdateAvailable drives a versioning helper through reflection, DownloadPdfZip rebuilds a zip
 * after confining the file name to the download folder, and private helpers rewrite a script file
 * and apply a table-driven character substitution.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.Security;
using System.Xml;
using SecurityUtil;
using Model;
using BLL;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.VisualBasic;

namespace FenraTo.Web.Services
{
    /// <summary>
    /// ASP.NET compatibility is only Allowed, so HttpContext.Current is available to operations
    /// such as UpdateCachePath only when the host enables it. PerCall gives each request a fresh
    /// instance, which is why the user can be captured in the constructor without being shared
    /// between requests. Faults are declared as plain strings.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceContract(Namespace = "")]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [SilverlightFaultBehavior]
    public class AddonService
    {
        /// <summary>
        /// User context for the current request, set once by the constructor and passed to the
        /// business objects that the forwarding operations create; it is null before the
        /// constructor body runs.
        /// </summary>
        modUser modUser = null;
        /// <summary>
        /// Because the instance is per call, AppUser.GetUserObj() runs at the start of every
        /// request, and whatever it returns, null included, is what every later operation in that
        /// request uses.
        /// </summary>
        public AddonService()
        {
            modUser = AppUser.GetUserObj();
        }

        #region PAYMENT REQUEST WEB SERVICE 
        /// <summary>
        /// Does not use the per-call modUser: it builds a user from the user name, password, data
        /// string, firm and year sent in the call, then reads payment request data for one client
        /// code. XmlSerializerFormat makes the returned XmlDocument travel as XML rather than
        /// through the data contract serializer.
        /// </summary>
        [OperationContract, FaultContract(typeof(string)), XmlSerializerFormat]
        public XmlDocument PaymentRequest_View(string tcClientCode, string p_UserName, string p_Password, string p_DataString, string p_FirmNumber, string p_FinancialYear,int IncludeMarginAc)
        {
            // The session id is fixed at zero for this entry point and is not taken from the
            // caller.
            int tnDatasessionid = 0;
            BritevanApiService BritevanApigetService = new BritevanApiService();
            Model.modUser ModUser = BritevanApigetService.BuildModUser(p_UserName, p_Password, p_DataString, p_FirmNumber, p_FinancialYear);
            // IncludeMarginAc is passed through unchanged, and the business layer's XmlDocument is
            // returned as the response body with nothing added here.
            return new bllPaymentRequest(ModUser).LD_Britevan_PayReq_API(tcClientCode, tnDatasessionid, IncludeMarginAc);
        }

        /// <summary>
        /// Saves a payment request posted as an XmlDocument, again authenticating from the strings
        /// supplied in the call instead of the per-call user.
        /// </summary>
        [OperationContract, FaultContract(typeof(string)), XmlSerializerFormat]
        public string PaymentRequest_Save(XmlDocument _XmlDocument, string p_UserName, string p_Password, string p_DataString, string p_FirmNumber, string p_FinancialYear)
        {
            // Session id 0, the fixed option name below and an empty unique id are constants that
            // this endpoint sends to the save routine on every call; callers cannot change them.
            int tnDatasessionid = 0;
            string lcOptionName = "Payout_britevan_live";
            string aspUniqueId = "";
            BritevanApiService BritevanApigetService = new BritevanApiService();
            // The user is rebuilt on every call, so each save is attributed to the credentials in
            // that request rather than to any earlier session.
            Model.modUser ModUser = BritevanApigetService.BuildModUser(p_UserName, p_Password, p_DataString, p_FirmNumber, p_FinancialYear);
            return new bllPaymentRequest(ModUser).LD_Britevan_PayReq_Save(_XmlDocument, tnDatasessionid, aspUniqueId, lcOptionName);
        }

        #endregion

        /// <summary>
        /// Copies LDWebControls.js from the current request's folder into LDWebCont.js line by
        /// line, adding a rebuilt path in front of each line that contains the "/FenraTo.Web;"
        /// marker. It reads HttpContext.Current, so it can only run while ASP.NET compatibility is
        /// active for the request.
        /// </summary>
        private void UpdateCachePath()
        {
            // MapPath with an empty string resolves the physical folder of the current request
            // path; both the source and the target file are placed there.
            string lcPath = (HttpContext.Current.Server.MapPath("") + @"\LDWebControls.js");
            string lcToPath = (HttpContext.Current.Server.MapPath("").ToString() + @"\LDWebCont.js");

            // OpenOrCreate creates a missing source as an empty file, so the loop then reads no
            // lines. The target is opened the same way, so an existing target is written from its
            // start without being truncated first.
            System.IO.FileStream fs1 = System.IO.File.Open(lcPath, FileMode.OpenOrCreate, FileAccess.Read);
            System.IO.FileStream fs2 = System.IO.File.Open(lcToPath, FileMode.OpenOrCreate, FileAccess.Write);

            System.IO.StreamWriter sw = new StreamWriter(fs2);
            // Ending the using block disposes the reader, and the reader closes fs1 with it before
            // the explicit closes below.
            using (System.IO.StreamReader sr = new StreamReader(fs1))
            {
                while (true)
                {
                    // ReadLine returns null only at the end of the stream, and that is the only
                    // way out of the loop.
                    string sp = sr.ReadLine();
                    if (sp == null)
                        break;
                    else
                    {
                        // Lines without the marker go to the writer unchanged.
                        if (sp.Contains("/FenraTo.Web;"))
                        {
                            // Example: for the line "  lib/FenraTo.Web;x" the first split part is
                            // "  lib", so the prefix becomes "FenraTo.Web;lib/FenraTo.Web;" and
                            // the written line is that prefix followed by the whole original line,
                            // marker included.
                            String[] splitCode = sp.Split(new string[] { "/FenraTo.Web;" }, StringSplitOptions.None);
                            string lcNewPath = "FenraTo.Web;" + splitCode[0].Trim() + "/FenraTo.Web;";
                            sp = lcNewPath + sp;
                        }
                    }
                    // Every line is written, whether changed or not, so the output keeps the
                    // source's line count and order.
                    sw.WriteLine(sp);
                }
            }


            // Closing the writer flushes its buffered text into fs2 and closes it. This must come
            // before fs2 is closed directly, or buffered lines would be lost.
            sw.Close();
            fs2.Close();
            fs1.Close();
        }

        /// <summary>
        /// Reports whether the client's copy of the control library differs from the server's copy
        /// and, if it does, returns the server file's bytes in UpdateFile. Every call on the
        /// versioning helper goes through reflection against a Versioning instance created from the
        /// loaded server dll, and any step that reports false stops the method with the helper's
        /// ErrorMessage. True means only that UpdateFile was filled. False covers both an
        /// up-to-date client (empty ErrorMessage) and every failure (ErrorMessage set).
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public bool UpdateAvailable(string CurrentVersion, string XAPFileName, ref byte[] UpdateFile, ref string ErrorMessage)
        {
            try
            {
                // Cleared first so that a false result with an empty message can be read as "no
                // update needed".
                ErrorMessage = String.Empty;

                string lcDllFileName = "LD.Web.dll";
                // Only a 64-bit process on a 64-bit OS loads the dll from the ServerBinaries
                // subfolder; a 32-bit process on a 64-bit OS still uses the copy in the root.
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == true)
                    lcDllFileName = @"ServerBinaries\LD.Web.dll";

                // The file is loaded from the AppDomain base directory here, while the path given
                // to LoadDll below is built from HttpRuntime.AppDomainAppPath.
                string lcDllPath = AppDomain.CurrentDomain.BaseDirectory + @"\" + lcDllFileName;
                Assembly VersionAssembly = Assembly.LoadFile(lcDllPath);
                // CreateInstance looks the type up by the full name of Versioning as compiled into
                // this project, so the loaded dll must contain a type with exactly that name.
                // Otherwise objectHandle is null, and the GetType call throws into the outer
                // catch.
                object objectHandle = VersionAssembly.CreateInstance(typeof(Versioning).FullName);
                Type objectType = objectHandle.GetType();
                object[] Arguments = { (HttpRuntime.AppDomainAppPath+ lcDllFileName) };
                // Helper members are found by name only. A missing member makes GetMethod return
                // null, and the following Invoke throws into the outer catch.
                MethodInfo GetMethodInfo = objectType.GetMethod("LoadDll");
                object Result = GetMethodInfo.Invoke(objectHandle, Arguments);

                // The cast expects LoadDll to return a bool. False means the helper has written
                // the reason to its ErrorMessage property, which is read by reflection as well.
                if ((bool)Result == false)
                {
                    ErrorMessage = objectType.GetProperty("ErrorMessage").GetValue(objectHandle, null).ToString();;
                    return false;
                }                

                // SetFileName receives the client-supplied XAP name joined to the application path
                // with a backslash.
                GetMethodInfo = objectType.GetMethod("SetFileName");
                Arguments = new object[] { (HttpRuntime.AppDomainAppPath + @"\" + XAPFileName) };
                Result = GetMethodInfo.Invoke(objectHandle, Arguments);

                if ((bool)Result == false)
                {
                    ErrorMessage = objectType.GetProperty("ErrorMessage").GetValue(objectHandle, null).ToString();;
                    return false;
                }

                // The parameter is reused to hold the fixed library name; the client's value is
                // not needed after SetFileName.
                XAPFileName = "LDWebControls.dll";
                // The overload that takes a single string is requested explicitly, so a
                // LoadSilverlightLD with a different signature cannot be picked.
                MethodInfo GetOtherArgumentMethod = objectType.GetMethod("LoadSilverlightLD", new Type[] { typeof(string) });
                Arguments = new object[] { (HttpRuntime.AppDomainAppPath + @"\" + XAPFileName) };
                // Typed dynamic so that the result of the reflected ReadFileBytes call can be
                // assigned to a byte array below. If that result is not a byte array, the runtime
                // conversion throws into the outer catch.
                dynamic ReturnValue = GetOtherArgumentMethod.Invoke(objectHandle, Arguments);
                byte[] returnValueByte = null;

                // A null handle leaves returnValueByte null, which later leads to the "File Not
                // Found" result.
                if (ReturnValue != null)
                {
                    MethodInfo MInfo = ReturnValue.GetType().GetMethod("ReadFileBytes");
                    returnValueByte = MInfo.Invoke(ReturnValue, new object[] { });
                }

                MethodInfo GetLatestVersionInfo = objectType.GetMethod("GetLatestVersion");
                object ret = GetLatestVersionInfo.Invoke(objectHandle, new object[] { });

                AssemblyName asm = null;
                if (returnValueByte != null)
                {
                    // AssemblyName.GetAssemblyName needs a file path, so the bytes go to a
                    // temporary file. The finally block deletes that file even if reading the name
                    // throws.
                    string lcTempPath = Path.GetTempFileName();
                    try
                    {
                        File.WriteAllBytes(lcTempPath, returnValueByte);
                        asm = AssemblyName.GetAssemblyName(lcTempPath);
                    }
                    finally
                    {
                        File.Delete(lcTempPath);
                    }
                }

                if (asm != null)
                {
                    string SilverlightLDVersion = new AssemblyName(asm.FullName).Version.ToString();

                    if (SilverlightLDVersion != CurrentVersion)
                    {
                        asm = null;
                        try
                        {
                            // The bytes returned come from LDWebControls.dll in the application
                            // folder, the same file name that was passed to LoadSilverlightLD.
                            UpdateFile = File.ReadAllBytes(HttpRuntime.AppDomainAppPath + @"\LDWebControls.dll");
                        }
                        catch (FileNotFoundException) 
                        {
                            // A missing file is reported with a fixed message, unlike other read
                            // errors, which pass their own text.
                            ErrorMessage = "File Not Found";
                            return false;
                        }
                        catch (Exception ex)
                        {
                            ErrorMessage = ex.Message;
                            return false;
                        }
                        return true;                       
                    }
                    else
                        return false;
                }
                else
                {
                    // Reached when the helper returned no handle or no bytes, so no version could
                    // be read to compare.
                    ErrorMessage = "File Not Found";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any reflection, IO or cast failure comes back as its message with false, rather
                // than as a fault to the client.
                ErrorMessage = ex.Message;
                return false;
            }
        }


        /// <summary>
        /// Forwards every argument with the per-call user; tcFileFormat holds whatever the business
        /// method assigns to its out parameter.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string getExchfilename(string tcExchange, DateTime tdTransactiondate, string tcFileType, string tcBooktypecode, string tcBankcode, string tcBankfileformat, int tnSettlement, out string tcFileFormat)
        {
            return (new bllLDClassLibrary(modUser)).getExchfilename(tcExchange, tdTransactiondate, tcFileType, tcBooktypecode, tcBankcode, tcBankfileformat, tnSettlement, out tcFileFormat);
        }

        /// <summary>
        /// The zip name and the number of files reach the client only through the out parameters
        /// set by the business call; the returned string is that call's own result.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string GetNewVersionNo(string vApplicationName, string vVersionFolderName, string DevDllVer, string vCurrentVersionNo, string lcDevexVer, out string vVersionZipName, out int vNoOfFilesInZip)
        {
            return (new bllLDClassLibrary(modUser)).GetNewVersionNo(vApplicationName, vVersionFolderName, DevDllVer, vCurrentVersionNo, lcDevexVer, out vVersionZipName, out vNoOfFilesInZip);
        }

        /// <summary>
        /// Returns nothing, so the client learns of a failed logout only through a fault.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public void Logout(string cOperator)
        {
            (new bllLDClassLibrary(modUser)).Logout(cOperator);
        }

        /// <summary>
        /// Does no work beyond answering, so a caller can test that the endpoint is reachable
        /// without touching the business layer or the user.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string CheckConn()
        {
            return "Successfully Connected to Server";
        }

        /// <summary>
        /// Reads a stored compressed payload named FileName from the download folder and expects it
        /// to deserialize to a list of file paths. It zips those files into a new, uniquely named
        /// file under the Pdf folder and returns that server path. It returns an empty string when
        /// the list is missing or empty.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string DownloadPdfZip(string FileName)
        {
            // GetDownloadFilePath runs before any read, so a name that resolves outside the
            // download folder faults without the disk being read.
            var ValueData = Compressor.ConvertFileToByteArr(GetDownloadFilePath(bllBase.getDownloadPath("", false), FileName));
            var buckx = Compressor.getUncompressByteArray(ValueData, "");
            // The as cast yields null when the payload deserializes to some other type, and the
            // check below then treats it like an empty list.
            List<string> sout = Serialization.Server.Deserialize(buckx) as List<string>;
            // A fresh GUID per call keeps concurrent requests from writing to the same zip path.
            string ReportPath = HttpRuntime.AppDomainAppPath + @"\Pdf\" + Guid.NewGuid().ToString();
            // The empty-string return happens before any zip is created, so nothing is left under
            // Pdf in that case.
            if (sout == null || sout.Count == 0) return "";
            string zR = BLL.Compressor.createZip(ReportPath, false, sout.ToArray());
            // The full server path of the zip is returned, not its contents.
            return ReportPath;
        }

        /// <summary>
        /// Joins a base folder and a file name and throws a FaultException unless the normalized
        /// result stays inside the normalized base folder.
        /// </summary>
        private static string GetDownloadFilePath(string lcBasePath, string lcFileName)
        {
            // A null or empty base falls back to the process's current directory as the root.
            string lcRoot = Path.GetFullPath(string.IsNullOrEmpty(lcBasePath) ? "." : lcBasePath);
            // The trailing separator stops a sibling folder that shares the prefix from passing:
            // with root C:\dl\, a name that resolves to C:\dl2\a.zip fails the check.
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcRoot += Path.DirectorySeparatorChar;
            // The name is appended to the raw base, so the base must end with a separator. With
            // base C:\dl and name a.zip, the result C:\dla.zip fails the prefix test and faults.
            // With base C:\dl\ and name ..\x.zip, GetFullPath gives C:\x.zip, which faults too.
            string lcFullPath = Path.GetFullPath(lcBasePath + lcFileName);
            // The comparison is ordinal and ignores case, matching how Windows compares file
            // paths.
            if (!lcFullPath.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new FaultException("Invalid file name.");
            return lcFullPath;
        }

        /// <summary>
        /// Returns the user object that the business layer builds from the token and the firm/year
        /// pair; the per-call user only supplies the context for that call.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public modUser ABMSingleSign(string Token, string ABMFirmNo, string ABMFayear)
        {
            return new bllUserConfig(modUser).ABMSingleSign(Token, ABMFirmNo, ABMFayear);
        }
        #region Common For All Web Services
        #region CommonIncludedForAllUpdation
        /// <summary>
        /// Records a menu access for the given unique id. The remaining arguments after the three
        /// passed in are fixed values that this endpoint always sends.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public void OptionHistory(string MainMenu, string MenuName,int nAspUniqueid)
        {
            bllLDClassLibrary bllLD = new bllLDClassLibrary(modUser);
            bllLD.OptionHistory(MainMenu, MenuName, nAspUniqueid, "true", "","",0,true,1);
            // The business object is disposed right after the call, and the local reference is
            // cleared.
            bllLD.Dispose();
            bllLD = null;
        }
        /// <summary>
        /// Forwards the menu name and state string without a unique id or the fixed extras that
        /// OptionHistory sends.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public void OptionHistoryBase(string vMenuName, string vState)
        {
            (new bllLDClassLibrary(modUser)).OptionHistoryBase(vMenuName, vState);
        }
        #endregion
        #endregion        
        /// <summary>
        /// Returns the business layer's clsZipFile for the given location; the path is passed
        /// through unchanged.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile FiletoClszip(string mZipFileLocation)
        {
            return new bllLDClassLibrary(modUser).FiletoClszip(mZipFileLocation);
        }
        #region Payment Request
        /// <summary>
        /// p_Error and p_Date are ref parameters: the client's values go in, and whatever the
        /// business call leaves in them comes back. tnClearBal is last here as in the business
        /// signature.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile LD_Payrequest(string tcFirmselection, string tcFinancialyear, string tcCodeSelection, string tcPaycategory, string tcProducts, string tcBranch, int tnBranch, string tcNBFC, int tnIntraday, int tnIncludeMargin, int tnIgnoreSubBroker, ref string p_Error, ref string p_Date,int tnClearBal)
        {
            return new bllPaymentRequest(modUser).LD_Payrequest(tcFirmselection, tcFinancialyear, tcCodeSelection, tcPaycategory, tcProducts, tcBranch, tnBranch, tcNBFC, tnIntraday, tnIncludeMargin, tnIgnoreSubBroker, ref p_Error, ref p_Date,tnClearBal); ;
        }

        /// <summary>
        /// Takes no arguments; what gets loaded depends only on the per-call user.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile LD_Payrequest_Loaded()
        {
            return new bllPaymentRequest(modUser).PayReqLoad();
        }

        /// <summary>
        /// Like LD_Payrequest_Loaded, but returns the SCSI process details from the same business
        /// class.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile LD_SCSI_Payrequest_Loaded()
        {
            return new bllPaymentRequest(modUser).LD_SCSIPayProcessDetails();
        }
        #endregion

        #region AUTO CASH BANK
        /// <summary>
        /// Returns nothing, so a result reaches the client only as normal completion or as a fault.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public void DuplicateChequeNo(string CashBank, string ChequeNo, string VoucherNo)
        {
            (new bllLDClassLibrary(modUser)).DuplicateChequeNo(CashBank, ChequeNo, VoucherNo);
        }

        /// <summary>
        /// Same pattern as DuplicateChequeNo, but routed to the client cheque check of the same
        /// business class.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public void DuplClientChqNo(string CashBank, string ChequeNo, string VoucherNo)
        {
            (new bllLDClassLibrary(modUser)).DuplClientChqNo(CashBank, ChequeNo, VoucherNo);
        }

        /// <summary>
        /// Has no OperationContract, so it is not part of the service contract; only server code
        /// that holds an instance can call it.
        /// </summary>
        public bool IsAuthenticated()
        {
            return (new bllLDClassLibrary(modUser)).IsAuthenticatedBll();
        }
        #endregion

        #region Internal functions
        /// <summary>
        /// Reverses Encryption. The first character of Ciphertext picks the rotation of the
        /// alphabet. Each following character is found in the substitution table and replaced by
        /// the character at the same position in the rotated alphabet. Characters absent from the
        /// table pass through, and the result is put in proper case.
        /// </summary>
        private string Decryption(string Ciphertext)
        {
            try
            {
                string Cipher = null;
                string Ccipher = null;
                string Crypt = null;
                int N = 0;
                int A = 0;
                int I = 0;
                string Char = null;
                int POSS = 0;
                string Converted = null;

                Ccipher = "ABCDEFGHIJKLMNOPQRSTUVWXYZ#$&*_";
                Crypt = "CyXDocIHJp#1_g2NWeOlU$EdVRrŵJ5aGZK9*Lts7q0nYBmAQSkMwTh34bu8vifT6fPxF&";
                // InStr is one-based and returns 0 when the character is not in the alphabet; in
                // that case no rotation is applied and the doubled alphabet is used as it is.
                N = Strings.InStr(Ccipher, Ciphertext.Substring(0, 1), Microsoft.VisualBasic.CompareMethod.Binary);
                // Doubling lets a substring that starts at the rotation point run past the end of
                // the single alphabet and wrap around to its start.
                Ccipher = Ccipher + Ccipher;
                if (N > 0)
                {
                    Ccipher = Ccipher.Substring(N - 1, 59);
                }

                Cipher = "";
                A = Strings.Len(Ciphertext) - 1;
                // The loop starts at index 1 to skip the rotation marker character.
                for (I = 1; I <= A; I++)
                {
                    Char = Strings.UCase(Ciphertext.Substring(I, 1));
                    // The binary compare makes the lookup case-sensitive, which is why the
                    // character is upper-cased first.
                    POSS = Strings.InStr(Crypt, Char, Microsoft.VisualBasic.CompareMethod.Binary);
                    if ((POSS != 0))
                    {
                        // POSS is one-based, so one is subtracted to index the rotated alphabet.
                        Converted = Ccipher.Substring(POSS - 1, 1);
                    }
                    else
                    {
                        Converted = Char;
                    }
                    Cipher = Cipher + Converted;
                }

                // Proper case capitalizes the first letter of each word and lowers the rest, so
                // the text comes back in that casing rather than the casing it had before
                // Encryption upper-cased it.
                Cipher = Strings.StrConv(Cipher, Microsoft.VisualBasic.VbStrConv.ProperCase, 0);
                return (Cipher);
            }
            catch (Exception ex)
            {
                int line = 0;

                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        line = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line", 0) + 6));
                    }
                }

                // Every failure, such as a substring that runs past the end, gives the caller null
                // rather than an exception.
                return null;

            }
        }

        /// <summary>
        /// Replaces each character of Cipher using an alphabet rotated by an amount taken from the
        /// current second. It puts the alphabet character at that rotation in front of the output
        /// so that Decryption can rebuild the same rotation.
        /// </summary>
        private string Encryption(string Cipher, int TimePass)
        {
            try
            {
                string Ciphertext = null;
                string Ccipher = null;
                string Crypt = null;
                int Time = 0;
                int A = 0;
                int I = 0;
                string Char = null;
                int POSS = 0;
                string Converted = null;

                Ccipher = "ABCDEFGHIJKLMNOPQRSTUVWXYZ#$&*_";
                Crypt = "CyXDocIHJp#1_g2NWeOlU$EdVRrŵJ5aGZK9*Lts7q0nYBmAQSkMwTh34bu8vifT6fPxF&";
                // Example: at second 1 the shift is 2, so the output starts with the third
                // alphabet character and the rotated alphabet begins there. Decryption finds that
                // character at one-based position 3 and rebuilds the same rotation.
                Time = System.DateTime.Now.Second * 2 % 59;
                Ciphertext = Ccipher.Substring(Time, 1);
                Ccipher = Ccipher + Ccipher;
                Ccipher = Ccipher.Substring(Time, 59);
                // Len minus one gives the last index for the zero-based loop. An empty or null
                // input leaves the loop unrun, and the output is the marker character alone.
                A = Strings.Len(Cipher) - 1;
                for (I = 0; I <= A; I++)
                {
                    Char = Strings.UCase(Cipher.Substring(I, 1));
                    // Here the rotated alphabet is searched and the substitution table supplies
                    // the replacement, the reverse of the lookup in Decryption.
                    POSS = Strings.InStr(Ccipher, Char, Microsoft.VisualBasic.CompareMethod.Binary);
                    if ((POSS != 0))
                    {
                        Converted = Crypt.Substring(POSS - 1, 1);
                    }
                    else
                    {
                        // Characters that are not in the rotated alphabet are copied after
                        // upper-casing.
                        Converted = Char;
                    }
                    Ciphertext = Ciphertext + Converted;
                }

                return Ciphertext;

            }
            catch (Exception ex)
            {
                int line = 0;

                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        line = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line", 0) + 6));
                    }
                }

                // Returns null on any exception, the same contract as Decryption.
                return null;
            }
        }


        /// <summary>
        /// Every out value, including the updater bytes and the install records, is assigned by the
        /// single business call; this method adds nothing of its own.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetFirmDetails(String cUpdaterVersionNo, out String p_Error, out string p_DllVersion, out string ReportURI, out string ChatURI, out string tcBrokerName, out string RegAdd1, out string RegAdd2, out string RegAdd3, out string CorrAdd1, out string CorrAdd2, out string CorrAdd3, out bool DuplexEnable, out bool MultiLogin, out int NetTCPPort, out List<SoftwareInstallRecord> lotblLd, out clsZipFile oUpdaterBytes)
        {
            return (new bllLDClassLibrary(modUser)).GetFirmDetailsBll(cUpdaterVersionNo, out  p_Error, out p_DllVersion, out ReportURI, out ChatURI, out tcBrokerName, out RegAdd1, out RegAdd2, out RegAdd3, out CorrAdd1, out CorrAdd2, out CorrAdd3, out DuplexEnable, out MultiLogin, out NetTCPPort, out lotblLd, out oUpdaterBytes);
        }
        #endregion

        #region Download
        /// <summary>
        /// Returns the business layer's payload for the named file, passing the name through
        /// unchanged.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile DownloadFile(string FileName)
        {
            return new bllLDClassLibrary(modUser).DownloadFileBll(FileName);
        }
        #endregion

        #region CTCL Mirroring Software

        #region CTCL Mirroring  Template Master

        /// <summary>
        /// vRecordnumber may be null, with AllRecords choosing between one record and all of them;
        /// vCount and RoleButton are filled by the business call.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetCTCLTemplateMasterRecords(int? vRecordnumber, bool AllRecords, string tcCalledFor, out int vCount, out string[] RoleButton)
        {
            return new bllCTCLTemplateMaster(modUser).getCTCLTemplateMasterView(vRecordnumber, AllRecords, tcCalledFor, out vCount, out RoleButton);
        }

        /// <summary>
        /// The template can be identified by id, code or both; the business layer decides which one
        /// it uses.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetCTCLTemplateMasterGrid(int? InstTempID, string InstTempCode, out string[] RoleButton)
        {
            return new bllCTCLTemplateMaster(modUser).getCTCLTemplateMasterGrid(InstTempID, InstTempCode, out RoleButton);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getCTCLTemplateInstrumentDetail()
        {
            return new bllCTCLTemplateMaster(modUser).getCTCLTemplateInstrumentDet();
        }

        /// <summary>
        /// Grid and master data arrive as strings together with the user action, and the business
        /// layer's string result is returned as it is.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public string getCTCLTemplateMasterSave(string vMasterGrid, string vMasterData, string UserAction)
        {
            return new bllCTCLTemplateMaster(modUser).getCTCLTempMasterSaveData(vMasterGrid, vMasterData, UserAction);
        }


        /// <summary>
        /// Strike price bounds are integers and DateChange is a flag; all filters are forwarded in
        /// the order the business method expects.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile LoadEquateData(string Segment, string Code, string Symbol, string Series, string InstrumntName, string ExpiryDate, string OptionType, int StrikePriceFrom, int StrikePriceTo, bool DateChange)
        {
            return new bllCTCLTemplateMaster(modUser).LoadEquateData(Segment, Code, Symbol, Series, InstrumntName, ExpiryDate, OptionType, StrikePriceFrom, StrikePriceTo, DateChange);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile LoadExpiryDate(string Segmnet)
        {
            return new bllCTCLTemplateMaster(modUser).LoadExpiryDate(Segmnet);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile fillBuySell()
        {
            return new bllCTCLTemplateMaster(modUser).fillBuySell();
        }

        /// <summary>
        /// The parameter object is passed whole; this service does not check any of its fields.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public string UpdateInstruTempDetails(InstruTempDetailsParams objInstruTempDetParams)
        {
            return new bllCTCLTemplateMaster(modUser).UpdateInstruTempDetails(objInstruTempDetParams);
        }



        #endregion

        #endregion

        #region Global Offset 
        /// <summary>
        /// Forwards the order preference, both exchanges and the offset account to the validation
        /// routine. Note the business method's own spelling, GetDataValidtion.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile GetDataValidation(int lnOrderPreference, string lcFirstExchange, string lcSecondExchange, string lcOffsetAc)
        {
            return new BLLGlobaloffset(modUser).GetDataValidtion(lnOrderPreference, lcFirstExchange, lcSecondExchange, lcOffsetAc);
        }

        /// <summary>
        /// Same nullable-record and AllRecords pattern as the template master; the count and the
        /// role buttons come back as outs.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile GetGlobalOffsetMaster(int? vRecordnumber, bool AllRecords, out int vCount, out string[] RoleButton)
        {
            return new BLLGlobaloffset(modUser).GetGlobaloffset(vRecordnumber, AllRecords, out vCount, out RoleButton);
        }

        /// <summary>
        /// useraction tells the business layer which kind of change to apply to the supplied master
        /// record.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public string UpdateGlobalOffsetMaster(GlobalOffsetMasterParam vGlobalOffsetMaster, string useraction)
        {
            return new BLLGlobaloffset(modUser).UpdateGlobaloffsetMaster(vGlobalOffsetMaster, useraction);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getGlobalOffsetAccCriteria(string searchCriteria)
        {
            return new BLLGlobaloffset(modUser).GetGlobalOffsetAccCriteria(searchCriteria);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getOffSetAccDetails(string lcOffsetac, string lcSubString)
        {
            return new BLLGlobaloffset(modUser).getOffSetAccDetails(lcOffsetac, lcSubString);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetOffSetDrCrDetails()
        {
            return new BLLGlobaloffset(modUser).getOffsetDrCr();
        }

        #endregion

        #region SMS

        /// <summary>
        /// The trailing null fills the business method's last parameter. UpdateList and Errorlist
        /// come straight back from that call.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public string SendSMS(int ReportCode, string FileName, out List<SMSSEND> UpdateList, out string Errorlist)
        {
            return new bllSMS(modUser).bllSMSSENDZIP(ReportCode, FileName, out UpdateList, out Errorlist,null);
        }

        #endregion

        #region WriteOff
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getWritoffBal()
        {
            return (new bllWriteOffBal(modUser).getWritoffBal());
        }

        /// <summary>
        /// OutputDatFile is an out parameter set by the business call alongside the returned
        /// payload; the directory path and file name are passed through unchanged.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile ExProcWriteOff(WriteOffExProcParam vGetWriteOffExProcExeParm, string icfiledirectoryPath, int nchkFilegen, string FileName, out clsZipFile OutputDatFile)
        {
            return (new bllWriteOffBal(modUser).ExProcWriteOff(vGetWriteOffExProcExeParm, icfiledirectoryPath, nchkFilegen, FileName, out OutputDatFile));
        }
        #endregion

        #region OffsetDrcr
        /// <summary>
        /// All seven list-selection arguments, including the session id and backend, are forwarded
        /// unchanged to the shared class library.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend)
        {
            return new bllLDClassLibrary(modUser).getClientlisttable(tnAngleselection, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcMainstring, tcSubstring, tcBackend);
        }

        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile GetOffSetDetails(string OptionName)
        {
            return (new bllOffsetDrCr(modUser).getOffsetDrCrDetails(OptionName));
        }

        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile ClientDatatable(string ctxtOffsetac, string SubString)
        {
            return (new bllOffsetDrCr(modUser).ClientDatatable(ctxtOffsetac, SubString));
        }

        /// <summary>
        /// The list of execution parameters is handed over and the business layer's list is
        /// returned, so callers should read results from the returned list.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public List<OffDeCrExeParm> Offsetdrcrexepr(List<OffDeCrExeParm> vGetOffDeCrExeParm)
        {
            return (new bllOffsetDrCr(modUser).Offsetdrcrexepr(vGetOffDeCrExeParm));
        }
        #endregion

        #region
        /// <summary>
        /// Saves the supplied configuration object for the per-call user and returns nothing, so
        /// failures surface only as faults.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public void UserConfig(Model.Login.modUserConfig UserConfig)
        {
            new bllUserConfig(modUser).UserConfig(UserConfig);
        }

        /// <summary>
        /// The configuration comes back as a raw byte array rather than a clsZipFile, unlike most
        /// reads here.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public byte[] getUserConfigDetails()
        {
            return (new bllUserConfig(modUser).getUserConfigDetails());
        }

        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile GetCompanyMastertDetails()
        {
            return (new bllUserConfig(modUser).GetCompanyMastertDetails());
        }

        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile GetReportSettings()
        {
            return (new bllUserConfig(modUser).GetReportSettings());
        }

        /// <summary>
        /// lcAction tells the business layer what to do with the template whose ID is given.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public void UpdateSelectedTemplate(int ID, string lcAction)
        {
            new bllUserConfig(modUser).UpdateSelectedTemplate(ID, lcAction);
        }

        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile GetAllTemplates()
        {
            return (new bllUserConfig(modUser).GetAllTemplates());
        }
        #endregion
        /// <summary>
        /// p_Error is ref, so the client's value is sent in and may be overwritten; tcXmlFileName
        /// is always set by the business call.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile LD_GetNorkomMast(int tnEntireDate, int tnEntireModified, DateTime tdFromDate, DateTime tdToDate,
        int tnEntireBranch, String tcBrcode, int tnEntireRegion, String tcRegCode, ref String p_Error, out String tcXmlFileName)
        {
            return new bllgetNorkomMast(modUser).LD_GetNorkomMast(tnEntireDate, tnEntireModified, tdFromDate, tdToDate,
            tnEntireBranch, tcBrcode, tnEntireRegion, tcRegCode, ref p_Error, out tcXmlFileName);

        }
        #region NorkomMaster
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getNorkomMasterDetails(out string[] RoleButton)
        {
            return new bllgetNorkomMast(modUser).getNorkomMasterDetails(out RoleButton);
        }
        #endregion

        #region autocshbnk
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getMasterDetails(out string[] RoleButton)
        {
            return new bllAutoCshBnk(modUser).getMasterDetails(out RoleButton);
        }

        /// <summary>
        /// p_Error is taken by value here, so changes the business layer makes to it do not reach
        /// the client.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public string fnClientValidate(String p_str, String p_Error)
        {
            return new bllAutoCshBnk(modUser).fnClientValidate(p_str, p_Error);
        }

        /// <summary>
        /// tnRowHandle is sent along with the client code so the caller can match the reply to its
        /// grid row; p_Error comes back by ref.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getClientDetails(int tnRowHandle, string tcClientCode, ref string p_Error)
        {
            return new bllAutoCshBnk(modUser).getClientDetails(tnRowHandle, tcClientCode, ref  p_Error);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getChequeDetails(string tcAcCode, string tcCheque, ref string p_Error)
        {
            return new bllAutoCshBnk(modUser).getChequeDetails(tcAcCode, tcCheque, ref p_Error);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getClientFilter(int tnCorrelate, string tcSeriesBrCode, string tcSearchFilter, ref string p_Error)
        {
            return new bllAutoCshBnk(modUser).getClientFilter(tnCorrelate, tcSeriesBrCode, tcSearchFilter, ref p_Error);
        }

        /// <summary>
        /// p_msg is ref, so any message set by the business layer returns to the client together
        /// with the string result.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public String UpdateAutoCashBank(String  p_ComionStr, String p_LoginDet, String p_Str, ref String p_msg)
        {
            return  new bllAutoCshBnk(modUser).UpdateAutoCashBank(p_ComionStr, p_LoginDet, p_Str, ref  p_msg);
        }

        #endregion

        #region Digital Contract
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getDigitalContract(string Clientcode, DateTime StartDate, DateTime EndDate, string lcSelect)
        {
            return (new bllDigitalContract(modUser).getDigitalContract(Clientcode, StartDate, EndDate, lcSelect));
        }

        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getDigitalContractClient(DateTime StartDate, DateTime EndDate, string tcClientCode, string lcSelect)
        {
            return (new bllDigitalContract(modUser).getDigitalContractClient(StartDate, EndDate, tcClientCode, lcSelect));
        }

        /// <summary>
        /// DigtalContract and DigtalContractSave take the same list; only the business method they
        /// call differs.
        /// </summary>
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile DigtalContract(List<DigitalContract> _DigCont)
        {
            return (new bllDigitalContract(modUser).DigtalContract(_DigCont));
        }

        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile DigtalContractSave(List<DigitalContract> _DigCont)
        {
            return (new bllDigitalContract(modUser).DigtalContractSave(_DigCont));
        }
        #endregion

        #region AuditTrail
        /// <summary>
        /// The three role strings are forwarded, and RoleButton is filled by the business call.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public String CommonRolesDetails(String AddRole, String EditRole, String DeleteRole, out String[] RoleButton)
        {
            return new bllLDClassLibrary(modUser).CommonRolesDetails(AddRole, EditRole, DeleteRole, out  RoleButton);
        }

        #endregion

        #region BulkVoucher
        /// <summary>
        /// The voucher range is passed as two strings along with the option; the business layer
        /// interprets them.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public String SPBulkVouchDel(string tcStarVou, string tcEndVou, string Option)
        {
            return new bllOffsetDrCr(modUser).SPBulkVouchDel(tcStarVou, tcEndVou, Option);
        }

        #endregion

        #region Britevan PaymentRequest

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile PaymentRequest_Britevan_ClientList(string tcMainstring)
        {
            return new bllPaymentRequest(modUser).LD_Britevan_PaymentReqClientlist(tcMainstring);
        }

        /// <summary>
        /// tnLastReqAmtToken is an out list filled by the business call together with the returned
        /// payload.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile PaymentRequest_Britevan(string tcClientCode, int tnIntraday, int IncludeMarginAc, int tnClearBal, out List<double> tnLastReqAmtToken)
        {

            return new bllPaymentRequest(modUser).LD_Britevan_PaymentReq(tcClientCode, tnIntraday, IncludeMarginAc, tnClearBal, out tnLastReqAmtToken);
        }
        #endregion

        #region Offset Voucher

        /// <summary>
        /// lstError collects error texts from the business call while the returned list holds one
        /// payload per result.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public List<clsZipFile> ExecYearSpanreverse(OffDeCrExeParm vGetOffDeCrExeParm, List<getSettlementMaster> _lstSettel, out List<String> lstError)
        {
            return new bllOffsetDrCr(modUser).ExecYearSpanreverse(vGetOffDeCrExeParm, _lstSettel, out lstError);
        }
        #endregion

        #region ConfigChequeRet
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getChqRetDetails(modChqRetDetailsparam param)
        {
            return (new bllChqRetDetails(modUser).getChqRetDetails(param));
        }

        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getStatusMemoDetails(out string[] RoleButton)
        {
            return (new bllChqRetDetails(modUser).getStatusMemoDetails(out RoleButton));
        }

        /// <summary>
        /// Same contract as the other ConfigChequeRet operations, with the attributes split over
        /// two lines.
        /// </summary>
        [OperationContract()]
        [FaultContract(typeof(string))]
        public string SaveChqRetDetails(List<modChqRetDetails> list, modChqRetDetailsparam param)
        {
            return (new bllChqRetDetails(modUser).SaveChqRetDetails(list, param));
        }

        [OperationContract(), FaultContract(typeof(string))]
        public List<string> getLastRowCbox()
        {
            return (new bllChqRetDetails(modUser).getLastRowCbox());
        }

        #endregion

        #region ConfigChequeRetAudit
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getChqRetAuditDetails(modChqRetDetailsparam param)
        {
            return (new bllChqRetAuditDetails(modUser).getChqRetAuditDetails(param));
        }
        #endregion

        #region Client Master Import
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getImportClientMaster(string tcFilename, int tnEmailstatus, String tcBendpcode, String tcBendpid, Int32 tcTotalRec, Int32 tcSucessRec, decimal tcRecPrec)
        {
            return new bllClientMasterImport(modUser).getClientImport(tcFilename, tnEmailstatus, tcBendpcode, tcBendpid, tcTotalRec, tcSucessRec, tcRecPrec);
        }
        #endregion

        #region DPMaster
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetDpMaster(int? vRecordnumber, bool AllRecords, string tcOptiontype, out int vCount, out string[] RoleButton)
        {
            return new bllDpMaster(modUser).GetDpDetails(vRecordnumber, AllRecords, tcOptiontype, out vCount, out RoleButton);
        }
        #endregion

        #region Basket Breakup
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getBasketBreakup(List<ExchSpanMarginSC> lstBasketBreakUp, DateTime OptionName)
        {
            return new bllBasketBreakup(modUser).getBasketBreakup(lstBasketBreakUp, OptionName);
        }

        /// <summary>
        /// Converts any exception into a FaultException that carries only the message, so the
        /// client receives that text instead of a generic fault.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getExchangeDetailsWithBookType()
        {
            try
            {
                return new bllLDClassLibrary(modUser).GetExchangeDetails();
            }
            catch (Exception ex)
            {
                throw new FaultException(ex.Message);
            }
        }
        #endregion

        #region UnMarkBankRecon
        /// <summary>
        /// OptionName is forwarded with the list of entries to unmark.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile UnMarkBankRecon(List<UnMarkBankReconData> lstUnMarkBankReco, string OptionName)
        {
            return new bllUnMarkBankRecon(modUser).UnMarkBankReco(lstUnMarkBankReco, OptionName);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public string getstockexhcangecode(string tcOperationtype)
        {
            return new bllLDClassLibrary(modUser).getstockexhcangecode(tcOperationtype);
        }

        #endregion
        #region BankRecoVoucherDate
        [OperationContract(), FaultContract(typeof(string))]
        public String UpdateBankRecoVoucherDate(BankRecoVoucherDateRequestSC objBankRecoVoucherDateRequestSC)
        {
            return new bllBankRecoVoucherDate(modUser).UpdateBankRecoVoucher(objBankRecoVoucherDateRequestSC);
        }
        #endregion

        #region SpanPenaltyJV
        /// <summary>
        /// Forwards the selection arguments unchanged, including the data session id the client
        /// supplies.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getSettlementMaster(int tnDatasessionid, int tnAngleselection, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate)
        {
            return new bllSpanPenaltyJV(modUser).getSettlementMaster(tnDatasessionid, tnAngleselection, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getSpanPenaltyMasters()
        {
            return new bllSpanPenaltyJV(modUser).GetSpanPenaltyMasters();
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile UpdateSpanPenalty(SpanPenaltyJVRequestSC objSpanPenaltyJVRequest, DateTime dtTransDate, string strOptionName)
        {
            return new bllSpanPenaltyJV(modUser).UpdateSpanPenalty(objSpanPenaltyJVRequest, dtTransDate, strOptionName);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getAccountDetails(AccountDetailsReqParams objAccountDetailsReq, string AccountType)
        {
            return new bllSpanPenaltyJV(modUser).getAccountDetails(objAccountDetailsReq, AccountType);
        }
        #endregion

        /// <summary>
        /// The fixed false is the second argument the business method takes for this verification
        /// path.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile VerifyDetails(Form10DBVerificationRequestSC objVerificationReq)
        {
            return new bllForm10DBVerification(modUser).VerifyDetails(objVerificationReq, false);
        }



        #region Form10DBVerification


        /// <summary>
        /// The out parameter is set to an empty clsZipFile before the call because the business
        /// method takes it by ref, and C# requires a ref argument to be definitely assigned; the
        /// business call may then fill it or replace it.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetFirmMaster(out clsZipFile ScripExcep, string lcException)
        {
            ScripExcep = new clsZipFile();
            return (new bllForm10DBVerification(modUser).GetFirmMaster(ref ScripExcep, lcException));
        }
        /// <summary>
        /// The second firm number is forwarded as given, together with the primary firm and year.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public String LASClientAutoMarkup(string FirmNumber, string FinancialYear, string SecondFimrnumber)
        {
            return new bllForm10DBVerification(modUser).LASClientAutoMarkup(FirmNumber, FinancialYear, SecondFimrnumber);
        }

        #endregion

        #region BasketBreakUp

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile ShortageTradeFileSc(List<ExchSpanMarginSC> lstShortageTrade)
        {
            return new bllBasketBreakup(modUser).getShortageTradeFile(lstShortageTrade);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getArbitrialCloseOut(List<ExchSpanMarginSC> lstArbitrialCloseOut)
        {
            return new bllBasketBreakup(modUser).getArbitrialCloseOut(lstArbitrialCloseOut);
        }


        #endregion

        #region ExchangeMaster

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile ExchangeMaster(string Option)
        {
            return (new bllOffsetDrCr(modUser).ExchangeMaster(Option));
        }
        #endregion

        #region NilBrokerage

        [OperationContract(), FaultContract(typeof(string))]
        public String NilBrokerage(string NilBrokerage)
        {
            return new bllOffsetDrCr(modUser).NilBrokerage(NilBrokerage);

        }
        #endregion

        #region JournalVoucher

        /// <summary>
        /// tnReInitilization arrives as a string and is passed on without parsing.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile JournalVoucherReinitilize(string VoucherType, string tnReInitilization)
        {
            return new bllJournalVoucher(modUser).ReinitializeJournalVoucher(VoucherType, tnReInitilization);
        }

        /// <summary>
        /// Returns the count produced by the business layer as a plain integer.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public int GetTotalVoucher()
        {
            return new bllJournalVoucher(modUser).FillTotalParam();
        }
        #endregion

        #region HavalaCopy

        /// <summary>
        /// errorout is passed by ref but is local here, so the client receives only the returned
        /// payload and never the error text.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetHavalaCopySC(List<ExchSpanMarginSC> lstBasketBreakUp)
        {
            string errorout = String.Empty;
            return new bllBasketBreakup(modUser).getHavalaCopy(lstBasketBreakUp, ref errorout);
        }
        #endregion

        #region CommodityDelivery

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetCommodityDeliverySC(List<ExchSpanMarginSC> lstBasketBreakUp)
        {
            return new bllBasketBreakup(modUser).getCommodityDelivery(lstBasketBreakUp);
        }
        #endregion

        #region ProductStockMovement

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile ProductStockMovement(List<ExchSpanMarginSC> lstProductStockMovement)
        {
            return new bllBasketBreakup(modUser).getProductStockMovement(lstProductStockMovement);
        }

        #endregion

        #region EffectiveLedgerBalance

        /// <summary>
        /// tcFileName and vFileDetail are both out values set by the business call next to the
        /// returned payload.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile EffectiveLedgerBalSC(string ClientCode, int lnSegment, string Segment, DateTime TransDate, int lnExportclearbalance, int lnForthadddr, string tcOption, string tcMainstring, Int32 tnEntirecompanies, out string tcFileName, out clsZipFile vFileDetail)
        {
            return new bllEffLedgerBal(modUser).EffectiveLedgerBal(ClientCode, lnSegment, Segment, TransDate, lnExportclearbalance, lnForthadddr, tcOption, tcMainstring, tnEntirecompanies, out tcFileName, out vFileDetail);
        }
        #endregion

        #region UnMarkBankRecon
        /// <summary>
        /// loOutFile is filled by the business call with the generated response file.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile BankResponseFileSC(List<UnMarkBankReconData> lstBankResponse, out clsZipFile loOutFile)
        {
            return new bllUnMarkBankRecon(modUser).getBankResponse(lstBankResponse, out loOutFile);
        }
        #endregion

        #region NO DMT DELIVERY

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile NoDmtDeliverySC(List<ExchSpanMarginSC> lstNoDmtDelivery, DateTime tdTransDate)
        {

            // The error message filled by ref stays local, so the client sees only the returned
            // payload.
            String cErrorMessage = String.Empty;
            return new bllBasketBreakup(modUser).getNoDmtDelivery(lstNoDmtDelivery, tdTransDate, ref  cErrorMessage);
        }
        #endregion

        #region NBFCValuation
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile RefreshMisMarketRateSc(out string[] RoleButton)
        {
            return new bllNBFCValuation(modUser).RefreshMisMarketRate(out RoleButton);
        }

        /// <summary>
        /// The market rate list is turned into a file payload by the business layer; nothing is
        /// checked here.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile SaveMarketRate(List<NBFCValData> lstMisMarketRateData)
        {
            return new bllNBFCValuation(modUser).MarketRateFile(lstMisMarketRateData);
        }
        #endregion

        #region EPI

        #region UnMarkBankRecon_MCX
        /// <summary>
        /// The scrip master file name is forwarded with the exchange, book type and settlement.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetMCXContractSpecification(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcScripmasterfile)
        {
            return new bllUnMarkBankRecon(modUser).GetMCXContract(tcExchangecode, tcBooktypecode, tnSettlement, tcScripmasterfile);
        }
        #endregion

        #region BasketBreakUp_IlliquidScrip
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetIlluidScrip(DateTime tdFromDate, DateTime tdToDate, string OptionName)
        {
            return new bllBasketBreakup(modUser).GetIlluidScrip(tdFromDate, tdToDate, OptionName);
        }
        #endregion

        #region AuditNotionalMF
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile AuditNotionalMFSc(DateTime tdFromDate, DateTime tdToDate)
        {
            return new bllBasketBreakup(modUser).GetAuditNotionalMF(tdFromDate, tdToDate);
        }
        #endregion
        #endregion

        #region BasketBreakUp

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetBranchDetails()
        {
            return new bllBasketBreakup(modUser).getBranchCode();
        }

        #endregion

        #region Sebi Mtf Offset

        /// <summary>
        /// tcOutputfile is an out payload set by the business call alongside the main result.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile SebiMtfOffsetdrcr(OffDeCrExeParm vGetOffDeCrExeParm, out clsZipFile tcOutputfile)
        {
            return new bllOffsetDrCr(modUser).SebiMtfOffsetdrcr(vGetOffDeCrExeParm, out tcOutputfile);
        }

        #endregion

        #region HRTEntry


        /// <summary>
        /// Routed to the global offset business class, using the same nullable-record and count
        /// pattern as its master view.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getHRTEntryDetails(int? vRecordnumber, bool AllRecords, out int vCount, out string[] RoleButton)
        {
            return new BLLGlobaloffset(modUser).getHRTEntryDetails(vRecordnumber, AllRecords, out vCount, out RoleButton);
        }

        /// <summary>
        /// Uses the same parameter type as UpdateGlobalOffsetMaster; useraction selects the change
        /// to apply.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public string UpdateHRTEntryDetails(GlobalOffsetMasterParam vGlobalOffsetMaster, string useraction)
        {
            return new BLLGlobaloffset(modUser).UpdateHRTEntryDetails(vGlobalOffsetMaster, useraction);
        }
        #endregion

        #region Auto Scheduler

        /// <summary>
        /// The whole scheduler list is inserted in one call, and the business layer's status string
        /// is returned.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public string InsertAutoDetails(List<ModelIequateScheduler> lstDetails)
        {
            return new bllAutoScheduler(modUser).InsertData(lstDetails);
        }

        #endregion

        #region Hierarchy
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetHirerchyDetails()
        {
            return new bllHirerchymaster(modUser).GetHirerchyDetails();

        }

        [OperationContract(), FaultContract(typeof(string))]
        public string AddHirerchyMaster(ModHirerchyMaster param)
        {
            return new bllHirerchymaster(modUser).AddHirerchyMaster(param);
        }

        /// <summary>
        /// OptionType is forwarded with the record selection arguments; the count and role buttons
        /// come back as outs.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetHierarchy_Data(int? vRecordnumber, bool AllRecords, string OptionType, out int vCount, out string[] RoleButton)
        {
            return new bllHirerchymaster(modUser).GetHierarchyDetails(vRecordnumber, AllRecords, OptionType, out vCount, out RoleButton);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile HierarchyExcelDet(string tcSearchKey, string tcsubstring)
        {
            return new bllHirerchymaster(modUser).HierarchyExcelDet(tcSearchKey, tcsubstring);
        }
        #endregion

        #region FrontEnd Preference

        /// <summary>
        /// UserAction tells the business layer how to apply the supplied preference details.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public string SaveData(ModFEPreferenceDetails mTempSetting, string UserAction)
        {
            return new BLLFrontEndPreference(modUser).SaveData(mTempSetting, UserAction);
        }

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile GetFrontendTempData()
        {
            return new BLLFrontEndPreference(modUser).GetFrontendTempData();
        }

        #endregion

        #region RiskSquareOff

        #region OnlineOfflineBrokerageSave

        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getMasterData(out string[] RoleButton)
        {
            return new bllOnlineOfflineBrokerageSave(modUser).getSelectionDetails(out RoleButton);
        }

        #endregion

        #endregion

        /// <summary>
        /// The client code and file type are passed unchanged; the payload is whatever the class
        /// library returns for them.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getKycDoc(string ClientCode, string FileType)
        {
            return new bllLDClassLibrary(modUser).getKycDoc(ClientCode, FileType);
        }

        #region MutualFunds
        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getCanclibank(string tcOpt, int tnEntireClient, string tcStartclientcode, string tcEndclientcode, string tcClientfilter, string FileExt)
        {
            return new bllmutualfundSM(modUser).getCanclibank(tcOpt, tnEntireClient, tcStartclientcode, tcEndclientcode, tcClientfilter, FileExt);
        }

        [OperationContract, FaultContract(typeof(string))]
        public clsZipFile getcanaraexport(string tcfilename)
        {
            return new bllmutualfundSM(modUser).getcanaraexport(tcfilename);
        }
        #endregion

        #region export to excel

        /// <summary>
        /// Returns raw bytes for a sample file chosen by file type and internal format.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public byte[] getSampleFiles(string cFileType, string cInternalFileFormat)
        {
            return new bllLDClassLibrary(modUser).getSampleFiles(cFileType, cInternalFileFormat);
        }
        #endregion

        #region UserConfig
        [OperationContract(), FaultContract(typeof(string))]
        public Model.Login.ForgetPasswordUser GetUserDetails(string cUserID, string cFirmNumber)
        {
            return new bllUserConfig(modUser).GetUserDetails(cUserID, cFirmNumber);
        }
        /// <summary>
        /// vVerificationCode is an out parameter, so the code produced by the business call is sent
        /// back to the caller along with the result string.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public string SendForgetPassword(string cUserID, string cUserName, string cFirmNumber, string cEmailID, string cMobileNo, string cSendingFrom, out string vVerificationCode)
        {
            return new bllUserConfig(modUser).SendForgetPassword(cUserID, cUserName, cFirmNumber, cEmailID, cMobileNo, cSendingFrom, out vVerificationCode);
        }
        /// <summary>
        /// The verification code travels with the new password; whether it is accepted is decided
        /// by the business layer.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public string SetUserPassword(string cUserID, string cUserName, string cFirmNumber, string cPassword, string cVerificationCode)
        {
            return new bllUserConfig(modUser).SetUserPassword(cUserID, cUserName, cFirmNumber, cPassword, cVerificationCode);
        }

        /// <summary>
        /// Both lcFilename and tcdealerfile are out values produced by the business call.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile getdealerrank(dealerranking vparam, out string lcFilename, out clsZipFile tcdealerfile)
        {
            return new bllmutualfundSM(modUser).getdealerrank(vparam, out lcFilename, out tcdealerfile);
        }
        #endregion
        /// <summary>
        /// The defaults come back as raw bytes for the given option name and report code.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public byte[] GetFormDefaultParam(string cOptionName, int nReportCode)
        {
            return new bllUserConfig(modUser).GetFormDefaultParam(cOptionName, nReportCode);
        }

        [OperationContract, FaultContract(typeof(string))]
        public string SaveDefSetting(LayoutSC mParam)
        {
            return new bllLDClassLibrary(modUser).SaveDefSetting(mParam);
        }

        /// <summary>
        /// Returns the dictionary built by the business layer for the chosen OTP medium unchanged.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public Dictionary<string, string> SendOTP(string cUserID, string cFirmNumber, OtpMedium cOtpMedium)
        {
            return new bllUserConfig(modUser).SendOTP(cUserID, cFirmNumber, cOtpMedium); ;
        }
        #region CommonMethods
        [OperationContract(), FaultContract(typeof(string))]
        public List<string> GetRolesDetails(string AddRole, string EditRole, string DeleteRole)
        {
            return new bllLDClassLibrary(modUser).GetRolesDetails(AddRole, EditRole, DeleteRole);
        }
        #endregion

        #region ManualPosition_notused
        /// <summary>
        /// The output grid toGridVal comes back as an out parameter next to the returned payload;
        /// every flag is forwarded in order.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public clsZipFile Manualposition(string tcDatacriteria, string tcFirmfilter, DateTime tdPoadate, string tcFirstexfile, string tcSecondexfile, string tcExportdatafor, Int32 tnIgnoresales, Int32 tnVarmargin, double tnCreditforsalehaircut, string tcVersioncontrol, Int32 tnDeducttodayqty, Int32 tnStocklogic, Int32 tnCfshaircut, Int32 tnIpaddress, Int32 tnLoginFirm, Int32 tnSoftwareprovider, Int32 tnActiveclients, Int32 tnNricfs, Int32 tnNriclearstocks, Int32 tnIgnorePoabenefitflag, Int32 tnIgnoreprovider, Int32 tnPersonalhaircut, Int32 tnIncludemarginstock, Int32 tnIgnoreSebimtfmarginstock, Int32 tnClearstocksfornonpoa, Int32 tnAboveage, string tcExchangecode, string tcBooktypecode, string tcExchangeoperation, Int32 tnDealermaster, Int32 tnDealerfrontcode, Int32 tnIgnoreofferforbuy, out clsZipFile toGridVal, Int32 tnIgnoreSebimtf)
        {

            // The service object is created before the try, so the finally block can always hand
            // it to AppUser.DisposeService together with this instance.
            var service = new bllService1(modUser);
            // Starts as an empty payload and is replaced by the call's result; if that call
            // throws, the return is never reached.
            var lrReturn = new clsZipFile();

                try
                {

                    lrReturn = service.Manualposition(tcDatacriteria, tcFirmfilter, tdPoadate, tcFirstexfile, tcSecondexfile, tcExportdatafor, tnIgnoresales, tnVarmargin, tnCreditforsalehaircut, tcVersioncontrol, tnDeducttodayqty, tnStocklogic, tnCfshaircut, tnIpaddress, tnLoginFirm, tnSoftwareprovider, tnActiveclients, tnNricfs, tnNriclearstocks, tnIgnorePoabenefitflag, tnIgnoreprovider, tnPersonalhaircut, tnIncludemarginstock, tnIgnoreSebimtfmarginstock, tnClearstocksfornonpoa, tnAboveage, tcExchangecode, tcBooktypecode, tcExchangeoperation, tnDealermaster, tnDealerfrontcode, tnIgnoreofferforbuy, out toGridVal, tnIgnoreSebimtf);

                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // Runs on success and on failure, so the service object is always released
                    // before the method exits.
                    AppUser.DisposeService(service, this);
                }

            return lrReturn;

        }
        #endregion


        #region InstructionDone
        /// <summary>
        /// Updatelist is an out list filled by the business call, while the returned list carries
        /// that call's string results.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public List<string> SendEmailEPIFunds(string _EFileName, string tcExch, int tnSettle, out List<EPIlstSC> Updatelist)
        {
            return new bllSMS(modUser).SendEmailEPIFunds(_EFileName, tcExch, tnSettle, out Updatelist);
        }
        #endregion

        /// <summary>
        /// The two firm flags are forwarded as given, together with the transaction date.
        /// </summary>
        [OperationContract(), FaultContract(typeof(string))]
        public string LanrorexInterface(DateTime tdTransactiondate, Int32 tnCDSLFirm, Int32 tnNSDLfirm)
        {
            return new bllUccRegistration(modUser).LanrorexInterface(tdTransactiondate, tnCDSLFirm, tnNSDLfirm);
        }


    }
}
