/*
 * Stores an uploaded byte array either in an Oracle database or in a file on disk, and separately
 * opens a long-lived Oracle connection on request. DoUpload picks the route from the incoming
 * name: a name holding the "~||~" delimiter carries login, target and mode fields for a database
 * write on a short-lived connection, while any other name is resolved to a file path and written
 * there. The connection that LD_Connect opens lives in an instance field, is replaced on the next
 * call and is closed by Dispose; DoUpload never uses it. Failures come back as text in out or ref
 * strings rather than as exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Runtime.Serialization;

using Oracle.ManagedDataAccess.Client;

using App.Packaging;

namespace FenraTo.Web
{
    [SilverlightFaultBehavior]
    [ServiceContract(Namespace = "")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class LdUploadService : IDisposable
    {
        MemoryStream memoryStream = new MemoryStream();
        Wrapper wrapper = new Wrapper();
        /// <summary>
        /// Set only by LD_Connect, which closes any earlier connection before replacing it; closed
        /// again by Dispose.
        /// </summary>
        private OracleConnection connection = null;

        [OperationContract]
        public UploadFile DoUpload(string vFilename, byte[] vContent, bool vAppend, out string vErrorSC)
        {
            UploadFile uploadFile = null;
            vErrorSC = string.Empty;

            UploadFile result = null;

            string mResult = "";

            OracleConnection vConnection = null;

            try
            {
                // The database route ignores vAppend; its mode comes from field 7 of the name
                // instead.
                if(vFilename.Contains("~||~"))
                {
                    MemoryStream mMemoryStream = new MemoryStream();

                    mMemoryStream.Write(vContent, 0, vContent.Length);

                    mMemoryStream.Position = 0;

                    // StringSplitOptions.None keeps empty entries, so field positions stay fixed.
                    // For example
                    // "x~||~u~||~p~||~ds~||~pdf~||~a.pdf~||~LT_T_FILE_TEMP_LOCAL~||~Append" splits
                    // into 8 fields, and field 0 is never read. A name with fewer than 8 fields
                    // throws IndexOutOfRangeException at the first missing index; the catch turns
                    // that into an error message, and the finally closes any connection already
                    // opened.
                    string[] vSplit = vFilename.Split(new string[] { "~||~" }, StringSplitOptions.None);

                    string vfileName = vSplit[3];
                    string vUser = vSplit[1];
                    string vPass = vSplit[2];

                    // Field 3 becomes the data source and fields 1 and 2 the login, spliced in
                    // verbatim. With Pooling=false each Open makes a new physical session, and the
                    // Close in the finally ends it.
                    string vConnectionString = "DATA SOURCE=" + vfileName + @";User Id=" + vUser + @";PASSWORD=" + vPass + ";";
                    vConnectionString += "Pooling=false";
                    
                    vConnection = new OracleConnection(vConnectionString);

                    vConnection.Open();
                    
                    OracleCommand command = null;

                    string vQuery = String.Empty;

                    string vMime = vSplit[4];

                    string vFile_Name = vSplit[5].Trim();

                    var vCase = vSplit[6];
                    byte[] vBlob = vContent;

                    OracleParameter vOrCo = null;

                    // The mode must match exactly, including case. Any other value runs no
                    // statement, leaves mResult empty, and still returns a non-null UploadFile.
                    if (vSplit[7] == "InsertOverwrite")
                    {
                        // For this module only, a preliminary command built from the user and mime
                        // text runs first on the same connection, before the main statement.
                        if (vCase == "LT_T_FILE_TEMP_LOCAL")
                        {
                            vQuery = "";
                            vQuery += "SP_INSERT_TO_TEMPORARY ";
                            vQuery += StringTable.ReadString(9258) + vUser + StringTable.ReadString(9283) + vMime + StringTable.ReadString(5241);

                            command = new OracleCommand(vQuery, vConnection);

                            int result1 = command.ExecuteNonQuery();
                        }

                        vQuery = "";
                        vQuery += StringTable.ReadString(9320);
                        vQuery += StringTable.ReadString(9532);

                        command = new OracleCommand(vQuery, vConnection);

                        // OracleCommand binds parameters by position unless BindByName is set, so
                        // the order of these Add calls is what counts, not their names. The values
                        // go in as user, mime, trimmed file name, blob bytes, then module.
                        vOrCo = new OracleParameter();
                        vOrCo.OracleDbType = OracleDbType.Char;
                        vOrCo.ParameterName = "FILE_NAME";
                        vOrCo.Value = vUser;
                        command.Parameters.Add(vOrCo);

                        vOrCo = new OracleParameter();
                        vOrCo.OracleDbType = OracleDbType.Varchar2;
                        vOrCo.ParameterName = "FILE_EXT";
                        vOrCo.Value = vMime;
                        command.Parameters.Add(vOrCo);

                        vOrCo = new OracleParameter();
                        vOrCo.OracleDbType = OracleDbType.Varchar2;
                        vOrCo.ParameterName = "FILE_CONTENT";
                        vOrCo.Value = vFile_Name;
                        OracleParameter p1 = command.Parameters.Add(vOrCo);

                        vOrCo = new OracleParameter();
                        vOrCo.OracleDbType = OracleDbType.Blob;
                        vOrCo.ParameterName = "FILE_CONTENT";
                        vOrCo.Value = vBlob;
                        OracleParameter pa = command.Parameters.Add(vOrCo);

                        vOrCo = new OracleParameter();
                        vOrCo.OracleDbType = OracleDbType.Char;
                        vOrCo.ParameterName = "MODULE";
                        vOrCo.Value = vCase;
                        command.Parameters.Add(vOrCo);

                        int p3 = command.ExecuteNonQuery();

                        mResult = "Upload file thành công !";
                    }

                    else if (vSplit[7] == "Append")
                    {
                        if (vCase == "LT_T_FILE_TEMP_LOCAL")
                        {
                            vQuery = "";
                            vQuery += "SP_INSERT_TO_TEMPORARY ";
                            vQuery += StringTable.ReadString(9258) + vUser + StringTable.ReadString(9283) + vMime + StringTable.ReadString(5241);

                            command = new OracleCommand(vQuery, vConnection);

                            int result1 = command.ExecuteNonQuery();
                        }

                        vQuery = "";
                        vQuery += StringTable.ReadString(9871);
                        // Here the user, mime and trimmed file name are spliced into the statement
                        // text, so only the blob and the module are bound, in that order.
                        vQuery += StringTable.ReadString(9258) + vUser + StringTable.ReadString(9283) + vMime + StringTable.ReadString(10033) + vFile_Name + StringTable.ReadString(10070);

                        command = new OracleCommand(vQuery, vConnection);

                        vOrCo = new OracleParameter();
                        vOrCo.OracleDbType = OracleDbType.Blob;
                        vOrCo.ParameterName = "FILE_CONTENT";
                        vOrCo.Value = vBlob;
                        OracleParameter p11 = command.Parameters.Add(vOrCo);

                        vOrCo = new OracleParameter();
                        vOrCo.OracleDbType = OracleDbType.Char;
                        vOrCo.ParameterName = "MODULE";
                        vOrCo.Value = vCase;
                        OracleParameter p22 = command.Parameters.Add(vOrCo);

                        int p33 = command.ExecuteNonQuery();

                        mResult = "Upload file thành công !";
                    }

                }
                else
                {
                    // Throws UnauthorizedAccessException for names that resolve outside the upload
                    // folder. The catch turns it into an error message with a null result.
                    string vTargetPath = ResolveUploadPath(vFilename);

                    // When vAppend is false the file is created or overwritten. When it is true,
                    // FileMode.Append creates a missing file or writes at its end. This lets a
                    // caller send a file in pieces: the first call passes false and each later
                    // call passes true.
                    if (!vAppend)
                    {
                        File.WriteAllBytes(vTargetPath, vContent);
                    }
                    else
                    {
                        FileStream fileStream = new FileStream(vTargetPath, FileMode.Append, FileAccess.Write);
                        fileStream.Write(vContent, 0, vContent.Length);
                        fileStream.Close();
                    }

                    uploadFile = new UploadFile
                    {
                        Name = vFilename,
                        FileStoreUrl = Convert.ToString(vFilename)
                    };

                    // The early return skips the vErrorSC assignment below, so a successful file
                    // upload leaves the message empty.
                    return uploadFile;
                }

                // Reached only after the database route finishes without throwing. If a statement
                // fails, control jumps to the catch, so uploadFile stays null.
                uploadFile = new UploadFile
                {
                    Name = vFilename,
                    FileStoreUrl = Convert.ToString(vFilename)
                };

                vErrorSC = mResult;
            }
            catch (Exception ex)
            {
                // The prefix text is followed by a line break and the exception's own message.
                vErrorSC = "Không thể upload file ! Lỗi : " + Environment.NewLine + ex.Message;
            }
            finally
            {
                if (vConnection != null) vConnection.Close();
            }

            return uploadFile;
        }
        private string GetRootStoragePath()
        {
            return @"Reports";
        }
        /// <summary>
        /// Gets the allowed folder by formatting the same template with an empty name and taking
        /// its directory part. It then formats the template with the real name and fully resolves
        /// it, so ".." segments are collapsed before the comparison.
        /// </summary>
        private static string ResolveUploadPath(string vFilename)
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string folder = Path.GetDirectoryName(Path.GetFullPath(string.Format(StringTable.ReadString(8938), baseDirectory, string.Empty))) ?? string.Empty;
            string fullPath = Path.GetFullPath(string.Format(StringTable.ReadString(8938), baseDirectory, vFilename));
            // The trailing separator stops a sibling folder that shares a name prefix, such as
            // "UploadsOld" next to "Uploads", from passing the StartsWith test.
            string prefix = folder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? folder : folder + Path.DirectorySeparatorChar;
            // The test ignores case, and any path that does not start under the folder prefix is
            // rejected before anything is written.
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException("Invalid file name: " + vFilename);
            }
            return fullPath;
        }
        /// <summary>
        /// Returns true and clears p_ErrorMessage once the new connection opens. On failure it
        /// returns false with a message, and the field keeps the unopened connection object.
        /// </summary>
        public bool LD_Connect(string p_UserName, string p_Password, string p_DataString, ref string p_ErrorMessage)
        {
            string mConn = null;

            try
            {
                mConn = "DATA SOURCE=" + p_DataString + @";User Id=" + p_UserName + @";PASSWORD=" + p_Password + ";";
                mConn += "Pooling=false";
                // The old connection is closed first so that replacing the field does not leave
                // its session open, since pooling is off.
                if (connection != null) connection.Close();
                connection = new OracleConnection(mConn);
                connection.Open();

                p_ErrorMessage = string.Empty;

                return true;
            }
            catch (OracleException ex)
            {
                // A fixed prefix, followed by text chosen from the exception's Number. The 1090
                // case is tested against ErrorCode rather than Number.
                p_ErrorMessage = "Kết nối thất bại ! Lỗi : ";

                OracleException oracleException = ex;
                if (oracleException.Number == 19)
                {
                    p_ErrorMessage = p_ErrorMessage + "Kết nối lỗi : Số lượng Kết nối được cho phép trong CSDL đã Max ! Cài đặt lại và ...";
                }
                else if (oracleException.Number == 1005)
                {
                    p_ErrorMessage = p_ErrorMessage + "Kết nối lỗi : Cấu trúc CSDL lỗi (Số cột trong bảng USER)  ! Restore lại CSDL.";
                }
                else if (oracleException.Number == 1014 || oracleException.ErrorCode == 1090)
                {
                    p_ErrorMessage = p_ErrorMessage + "Kết nối lỗi : Database đang ở trạng thái Shutdown pending ! Vui lòng bật Database.";
                }
                else if (oracleException.Number == 1017)
                {
                    p_ErrorMessage = p_ErrorMessage + "Kết nối lỗi :       Tên tài khoản/mật khẩu không đúng hoặc Database đang ở trạng thái bảo trì.";
                }
                else if (oracleException.Number == 1033)
                {
                    p_ErrorMessage = p_ErrorMessage + "Kết nối lỗi :       Server Database đang ở trạng thái chờ khởi động";
                }
                else if (oracleException.Number == 1045)
                {
                    p_ErrorMessage = p_ErrorMessage + "Kết nối lỗi :       Tên tài khoản/mật khẩu không đúng hoặc Database đang ở trạng thái bảo trì.";
                }
                else if (oracleException.Number == 1925)
                {
                    p_ErrorMessage = p_ErrorMessage + "Kết nối lỗi : Tên tài khoản/mật khẩu không đúng !";
                }
                else if (oracleException.Number == 12154)
                {
                    p_ErrorMessage = p_ErrorMessage + "Kết nối lỗi : Kiểm tra IP của Database hoặc Tên Database !";
                }
                else if (oracleException.Number == 12203)
                {
                    p_ErrorMessage = p_ErrorMessage + "Kết nối lỗi :       Không tìm thấy máy chủ TNS/Database.";
                }
                else if (oracleException.Number == 28000)
                {
                    p_ErrorMessage = p_ErrorMessage + "Kết nối lỗi :       User bị tạm thời khóa bởi ADMIN.";
                }
                else if (oracleException.Number == 28001)
                {
                    p_ErrorMessage = p_ErrorMessage + "Kết nối lỗi :       Mật khẩu đã bị hết hạn ! Vui lòng liên hệ System Admin.";
                }
                else if (oracleException.Number == 28002)
                {
                    // This code and any code not listed above both append the driver's own message
                    // text.
                    p_ErrorMessage = p_ErrorMessage + oracleException.Message;
                }
                else
                {
                    p_ErrorMessage = p_ErrorMessage + oracleException.Message;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Covers failures that are not OracleException, such as a malformed connection
                // string. The message names this method, obtained through reflection.
                p_ErrorMessage = "Kết nối DATABASE thất bại ! Lỗi : " + ex.Message + " " + "at " + System.Reflection.MethodBase.GetCurrentMethod().Name;
                return false;
            }
        }

        public void Dispose()
        {
            // Only the connection from LD_Connect is closed here. DoUpload closes its own
            // connections in its finally block.
            if (connection != null) connection.Close();
        }

        [DataContract]
        public class UploadFile
        {
            [DataMember]
            public string Name { get; set; }

            [DataMember]
            public string FileStoreUrl { get; set; }
        }
    }
}
