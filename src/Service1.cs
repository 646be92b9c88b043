/*
 * Exposes a WCF service whose operations mostly pass their arguments straight to a business-layer
 * object, usually bllService1 and sometimes bllLDClassLibrary, bllPaymentRequest or
 * bllPaymentDeterminationReport. Each of these objects is built for the call and given the user
 * object that the constructor read. The service is PerCall, so each request gets a new instance,
 * and the Session2 and Binding fields hold state for that one request only. Session2 is null when
 * AppUser.GetUserObj fails. LD_AutoScheduler rebuilds it from its own arguments in that case,
 * while most other operations pass it on as is. PrideraLDAP, and getFirmRights when the BradeLinAD
 * setting is on, first call the external BradeLinService client over the binding from
 * BindingMethod, parse its comma- and colon-separated reply to get an employee id, and write log
 * files under App_Data/LN_Log.
 */
namespace FenraTo.Web {
	using System;
	using System.ServiceModel;
	using System.ServiceModel.Activation;
	using BLL;
	using Model;
	using System.Web.Script.Serialization;
	using System.Web;
	using System.IO;
	using System.IO.Compression;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net.Mail;
	using Oracle.ManagedDataAccess.Client;
	using FenraTo.Web.BradeLinService;
	using System.ServiceModel.Security;
	using System.Security.Cryptography.X509Certificates;
	using System.Net.Security;

	/// <summary>
	/// The empty namespace sets the contract's XML namespace to "". AspNetCompatibility is Allowed,
	/// so the service runs whether or not ASP.NET compatibility mode is enabled in configuration.
	/// PerCall means WCF builds a new Service1 for every operation call and discards it afterwards.
	/// </summary>
	[ServiceContract(Namespace = "")]
	[SilverlightFaultBehavior]
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
	public class Service1 {
		/// <summary>
		/// User object for this request, filled by the parameterless constructor. It stays null
		/// when the lookup throws, because the exception is swallowed there. Every business object
		/// below gets this instance, so changes made to it here, such as the UserName set in
		/// getFirmRights, are what the business layer sees.
		/// </summary>
		modUser Session2 = null;

		/// <summary>
		/// WCF uses this constructor for each call. It never fails: any error from
		/// AppUser.GetUserObj is dropped and Session2 is left null, and the failure only shows up
		/// later in the operation that uses it.
		/// </summary>
		public Service1() {
			try {
				Session2 = AppUser.GetUserObj();
			} catch {
			}
		}

		/// <summary>
		/// Leaves Session2 null; OptionName is not read. An instance built this way reaches the
		/// business layer with no user object, unless a method fills it, as LD_AutoScheduler does.
		/// </summary>
		public Service1(string OptionName) {
		}

		/// <summary>
		/// Returns the business layer's string and also passes pResult back by reference, so the
		/// caller gets two values from one call.
		/// </summary>
		[OperationContract]
		public string SendLiquidationLetterMail(string reportTypeName, ref string pResult) {
			return new bllService1(Session2).SendLiquidationLetterMail(reportTypeName, ref pResult);
		}

		/// <summary>
		/// The FaultContract lets a FaultException carrying a string detail reach the client as a
		/// declared fault, instead of as a general failure.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(string))]
		public string GetVersion(out string lcOut) {
			return new bllService1(Session2).GetVersion(out lcOut);
		}

		/// <summary>
		/// Set again by each BindingMethod call. The instance lives for one request, so at most the
		/// requests of a single call share it.
		/// </summary>
		BasicHttpBinding Binding = null;
		/// <summary>
		/// Builds the binding for the BradeLinService client. Every message size and quota is
		/// raised to Int32.MaxValue (2147483647), and all four timeouts are 24 hours, so large or
		/// slow directory replies are not cut off. StreamedResponse streams replies while requests
		/// stay buffered.
		/// </summary>
		private BasicHttpBinding BindingMethod() {
			Binding = new BasicHttpBinding();
			Binding.MaxReceivedMessageSize = 2147483647;
			Binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
			Binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
			Binding.MaxBufferSize = Int32.MaxValue;
			Binding.OpenTimeout = TimeSpan.FromHours(24);
			Binding.CloseTimeout = TimeSpan.FromHours(24);
			Binding.ReceiveTimeout = TimeSpan.FromHours(24);
			Binding.SendTimeout = TimeSpan.FromHours(24);
			Binding.TransferMode = System.ServiceModel.TransferMode.StreamedResponse;

			// Switches to transport security only when the configured address contains the
			// lowercase text "https" somewhere in it. The check is case-sensitive, so an uppercase
			// scheme leaves the binding at its default mode and HTTPS traffic then fails to match
			// it.
			if (!String.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["BradeLinService"]) && System.Configuration.ConfigurationManager.AppSettings["BradeLinService"].Contains("https")) {
				// ServicePointManager's callback is process-wide, so this handler affects every
				// outgoing HTTPS connection in the application, not just this client. Because it
				// is added with +=, each call adds one more handler. It accepts a server
				// certificate only when SslPolicyErrors is None, which is the same as normal
				// validation.
				System.Net.ServicePointManager.ServerCertificateValidationCallback += (System.Net.Security.RemoteCertificateValidationCallback)((object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) => {
					return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
				});
				// Transport mode needs an https endpoint. That is why it is set only inside the
				// https check above.
				Binding.Security.Mode = BasicHttpSecurityMode.Transport;
			}
			return Binding;
		}

		/// <summary>
		/// Not marked OperationContract, so WCF does not expose it. Code in the same process calls
		/// it directly. It resolves a directory login into an employee id and returns
		/// "employeeId:configuredPassword". The caller's own password is never part of the result.
		/// </summary>
		public string PrideraLDAP(string BritevanUsr, string BritevanPws) {
			// Unlike getFirmRights, this method does not check that the BradeLinService setting
			// exists. If it is missing, new Uri gets null and throws before any remote call.
			FenraTo.Web.BradeLinService.ServiceClient clientService = new FenraTo.Web.BradeLinService.ServiceClient(BindingMethod(), new System.ServiceModel.EndpointAddress(new Uri(System.Configuration.ConfigurationManager.AppSettings["BradeLinService"])));
			// The incoming user name and password are each passed through the helper in "Dec" mode
			// before GetADID. The reply then goes through the helper again in "Enc" mode. GetADID
			// runs outside the try below, so failures there reach the caller without a log file
			// being written.
			string p_Error = bllCommon.GetAdityCydatixEncryptedValue(clientService.GetADID(bllCommon.GetAdityCydatixEncryptedValue(BritevanUsr, "Dec"), bllCommon.GetAdityCydatixEncryptedValue(BritevanPws, "Dec")), "Enc");
			// Removes every line break so a trailing newline does not stick to the last field. For
			// example, "true,a,b,Name:E1\r\n" yields "E1", not "E1\r\n". The \r\n pair is removed
			// first so that no lone \r or \n is left behind.
			p_Error = p_Error.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
			try {
				// Each call writes a new file named with a fresh Guid under App_Data/LN_Log/ in
				// the application base directory, holding the reply and the user name. Existing
				// files are never appended to, and the directory must already exist.
				File.AppendAllText(string.Format("{0}App_Data/LN_Log/", AppDomain.CurrentDomain.BaseDirectory) + Guid.NewGuid().ToString() + ".txt", p_Error + "\r\n" + BritevanUsr);
				string[] AdityCydatix = p_Error.Split(',');
				// An explicit rejection needs at least four fields with "false" first. A reply
				// with fewer than four fields skips this test and fails at index 3 below instead.
				// Both cases end in the catch block, which logs and rethrows.
				if (AdityCydatix.Length > 3 && AdityCydatix[0] == "false") {
					throw new Exception("Britevan Cydatix AD : Invalid context");
				}
				// The fourth comma field is split on ':' and the text after the first colon
				// becomes the user. For example, fields "true,x,y,Name:E123" give "E123". A fourth
				// field with no colon makes index 1 throw, which is caught below.
				string[] EmplyNm = AdityCydatix[3].Split(':');
				BritevanUsr = EmplyNm[1];
				// The returned password always comes from the BradeLinADPassword setting, whatever
				// password the caller supplied.
				BritevanPws = bllBase.WebConfigVal(null, "BradeLinADPassword");
			} catch (Exception Ex) {
				clientService = null;
				File.AppendAllText(string.Format("{0}App_Data/LN_Log/", AppDomain.CurrentDomain.BaseDirectory) + Guid.NewGuid().ToString() + ".txt", p_Error + "\r\n" + Ex.Message + "\r\n" + Ex.StackTrace);
				throw Ex;
			}
			clientService = null;
			return BritevanUsr + ":" + BritevanPws;
		}

		/// <summary>
		/// Login step that returns the firm rights package and fills the out parameters. When the
		/// directory setting is on, it first replaces the session's user name with the directory's
		/// employee id. That is why the directory step must run before the business call, which
		/// reads the changed Session2.
		/// </summary>
		[OperationContract]
		public clsZipFile getFirmRights(out string LoginDateTime, out clsZipFile clsDisclaimer, out bool OleClass, out string EmployeeID, out string Employeepass, out string HOLoginIpFilter, out string PassGrace, out List<Model.SoftwareInstallRecord> tblOTPDet, ref string p_Error) {
			var tcUserId = string.Empty;
			var tcUserPass = string.Empty;
			clsZipFile ReturnData;
			// Runs the directory step only when the BradeLinAD value is exactly "true"
			// (case-sensitive) and a service address is configured. Otherwise the method goes
			// straight to the business call. This path reads Session2.UserName, so it needs a
			// non-null user object.
			if (bllBase.WebConfigVal(null, "BradeLinAD") == "true" && !string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["BradeLinService"])) {
				FenraTo.Web.BradeLinService.ServiceClient clientService = new FenraTo.Web.BradeLinService.ServiceClient(BindingMethod(), new System.ServiceModel.EndpointAddress(new Uri(System.Configuration.ConfigurationManager.AppSettings["BradeLinService"])));
				// Same request shape as PrideraLDAP, but the credentials come from the session
				// rather than from arguments. The stored name and password go through the helper
				// in "Dec" mode, and the reply goes through it in "Enc" mode.
				string p_Error1 = bllCommon.GetAdityCydatixEncryptedValue(clientService.GetADID(bllCommon.GetAdityCydatixEncryptedValue(Session2.UserName, "Dec"), bllCommon.GetAdityCydatixEncryptedValue(Session2.Password, "Dec")), "Enc");
				p_Error1 = p_Error1.Replace("\r\n", "").Replace("\n", "").Replace("\r", "");
				try {
					string[] AdityCydatix = p_Error1.Split(',');
					// Same rule as in PrideraLDAP. An explicit "false" in the first of four or
					// more fields is rejected, and a short reply fails at index 3 on the next
					// line. Both lead to the catch block.
					if (AdityCydatix.Length > 3 && AdityCydatix[0] == "false") { throw new Exception("Britevan Cydatix AD : Invalid context"); }
					string[] EmplyNm = AdityCydatix[3].Split(':');
					Session2.UserName = tcUserId = EmplyNm[1];
					// Single quotes in the name and password are doubled before being placed in
					// the SQL literals. For example, O'Brien becomes O''Brien, so the quote stays
					// inside the string. A null value is treated as empty.
					var loFirm = new bllService1(Session2).LDDataTable("", "", Session2.DataString, string.Format("Select Firmname from Account.Multicompany Where firmnumber = '{0}' AND Password = '{1}'", (Session2.UserName ?? "").Replace("'", "''"), (Session2.Password ?? "").Replace("'", "''")));
					tcUserPass = Session2.Password;
				} catch (Exception Ex) {
					// Logs through bllBase.WriteLog with forced writing and stack trace on, then
					// rethrows. A directory failure aborts the login and getFirmRights is never
					// called.
					bllBase.WriteLog(@"App_Data/LN_Log/", p_Error1 + "\r\n" + Ex.Message + "\r\n" + Ex.StackTrace, textFileName: ".txt", blnstacktrace: true, isForceWrite: true);
					throw Ex;
				}
			}
			// The business layer takes p_Error as out, so whatever the client sent in p_Error is
			// discarded and replaced. All the other out values are set here too.
			ReturnData = new bllService1(Session2).getFirmRights(out LoginDateTime, out clsDisclaimer, out OleClass, out EmployeeID, out Employeepass, out HOLoginIpFilter, out PassGrace, out tblOTPDet, out p_Error);
			// Overrides only when both directory values are non-blank. Without the directory step,
			// the business layer's EmployeeID and Employeepass are returned untouched.
			if (!string.IsNullOrWhiteSpace(tcUserId) && !string.IsNullOrWhiteSpace(tcUserPass)) {
				EmployeeID = tcUserId;
				Employeepass = tcUserPass;
			}
			// Logs only the count of OTP rows on each call. tblOTPDet is expected to be non-null
			// when the business call returns.
			bllBase.WriteLog(@"App_Data/LN_Log/", Convert.ToString(tblOTPDet.Count), textFileName: ".txt", blnstacktrace: true, isForceWrite: true);
			return ReturnData;
		}

		[OperationContract]
		public clsZipFile LD_KYCDatatable(string p_SQL, string p_UserName, string p_Password, string p_Datastring, string tcFirmnumber, string tcFinancialyear, ref string p_Error) {
			return new bllService1(Session2).LD_KYCDatatable(p_SQL, p_UserName, p_Password, p_Datastring, tcFirmnumber, tcFinancialyear, ref p_Error);
		}

		[OperationContract]
		public clsZipFile LD_Datatable(byte[] p_value, ref string p_Error) {
			return new bllService1(Session2).LD_Datatable(p_value, ref p_Error);
		}

		[OperationContract]
		public clsZipFile LD_DataSet(byte[] p_value, ref string p_Error) {
			return new bllService1(Session2).LD_DataSet(p_value, ref p_Error);
		}

		[OperationContract]
		public clsZipFile LD_GetbrokerageOnlineOffline(string tcFirmfilter, DateTime tdStartdate, DateTime tdEnddate, string tcBranchFilter, string tcProductFilter, string tcUserid, string tcUserpass, string lcDataString, string tcFirmnumber, string tcFinancialyear, string lcXmlFileName, ref string p_Error, ref string p_Date) {
			return new bllService1(Session2).LD_GetbrokerageOnlineOffline(tcFirmfilter, tdStartdate, tdEnddate, tcBranchFilter, tcProductFilter, tcUserid, tcUserpass, lcDataString, tcFirmnumber, tcFinancialyear, lcXmlFileName, ref p_Error, ref p_Date);
		}

		[OperationContract]
		public clsZipFile LD_GetServicetaxPayable(DateTime tdFromdate, DateTime tdTodate, string tcScripcharges, string tcTrxCharges, string tcSebifees, string tcMultifirm, string tcUserid, string tcUserpass, string tcFinancialyear, string lcDataString, string tcFirmnumber, ref string p_Error, ref string p_Date) {
			return new bllService1(Session2).LD_GetServicetaxPayable(tdFromdate, tdTodate, tcScripcharges, tcTrxCharges, tcSebifees, tcMultifirm, tcUserid, tcUserpass, tcFinancialyear, lcDataString, tcFirmnumber, ref p_Error, ref p_Date);
		}

		[OperationContract]
		public clsZipFile LD_GetNrifileExport(DateTime tdStartdate, DateTime tdEnddate, string tcBankCode, string tcStartClientCode, string tcEndClientCode, string tcFirmnumber, string tcBankAccount, String tcFileFormat, string tcFinancialyear, int tnUccClientCategory, string tcUserid, string tcUserpass, string lcDataString, out clsZipFile loNriDetails, ref string p_Error, ref string p_Date, int tnExportTerminalcode, int tnConsolidate, int tnClearing, int tnClubpurchasesales, string tcStartFamilyCode, string tcEndFamilyCode, string tcBranchCode, int tnIgnoreNROAccount, string tcCrBankAccount) {
			return new bllService1(Session2).LD_GetNrifileExport(tdStartdate, tdEnddate, tcBankCode, tcStartClientCode, tcEndClientCode, tcFirmnumber, tcBankAccount, tcFileFormat, tcFinancialyear, tnUccClientCategory, tcUserid, tcUserpass, lcDataString, out loNriDetails, ref p_Error, ref p_Date, tnExportTerminalcode, tnConsolidate, tnClearing, tnClubpurchasesales, tcStartFamilyCode, tcEndFamilyCode, tcBranchCode, tnIgnoreNROAccount, tcCrBankAccount);
		}

		[OperationContract]
		public string LD_DalvezoInterface(string p_Str, string lcDataString, ref string P_Msg) {
			return new bllService1(Session2).LD_DalvezoInterface(p_Str, lcDataString, ref P_Msg);
		}

		[OperationContract]
		public string DeleteLayout(string lcSqluser, string lcSQlpassword, int lnReportId, string lcReportName, string lcDataString, ref string p_Error) {
			return new bllService1(Session2).DeleteLayout(lcSqluser, lcSQlpassword, lnReportId, lcReportName, lcDataString, ref p_Error);
		}

		[OperationContract]
		public clsZipFile RestoreLayout(string lcSqluser, string lcSQlpassword, int lnReportId, string lcReportName, string lcDataString, ref string p_Error) {
			return new bllService1(Session2).RestoreLayout(lcSqluser, lcSQlpassword, lnReportId, lcReportName, lcDataString, ref p_Error);
		}

		[OperationContract]
		public clsZipFile LD_GetNorkomMast(int tnEntireDate, int tnEntireModified, DateTime tdFromDate, DateTime tdToDate, int tnEntireBranch, string tcBrcode, int tnEntireRegion, string tcRegCode, string tcFirmnumber, string tcDatastring, string tcUserid, string tcUserpass, string tcFinancialyear, string tcXmlFileName, ref string p_Error) {
			return new bllService1(Session2).LD_GetNorkomMast(tnEntireDate, tnEntireModified, tdFromDate, tdToDate, tnEntireBranch, tcBrcode, tnEntireRegion, tcRegCode, tcFirmnumber, tcDatastring, tcUserid, tcUserpass, tcFinancialyear, tcXmlFileName, ref p_Error);
		}

		[OperationContract]
		public clsZipFile LD_NorkomExport(string p_Str, string tcFirmnumber, string lcDataString, string tcUserid, string tcUserpass, string tcFinancialyear, ref string P_Msg) {
			return new bllService1(Session2).LD_NorkomExport(p_Str, tcFirmnumber, lcDataString, tcUserid, tcUserpass, tcFinancialyear, ref P_Msg);
		}
		/// <summary>
		/// Uses bllLDClassLibrary instead of bllService1. Only the criteria arguments are
		/// forwarded. Firm, year and login details reach that class only through the Session2
		/// passed to its constructor, and p_Error is never assigned here.
		/// </summary>
		[OperationContract]
		public clsZipFile Accruedrealized(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, String tcFirmnumber, String tcFinancialyear, String tcDatastring, String tcUserid, string tcUserpass, string lcDataString, string tcDatacriteria, string tcExchangeoperation, ref string p_Error) {
			return new bllLDClassLibrary(Session2).Accruedrealized(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan, tdStartdate, tdEnddate, tcDatacriteria, tcExchangeoperation);
		}

		[OperationContract]
		public clsZipFile LD_PSGLInterface(string p_Str, string tcFinancialyear, ref string p_Error) {
			return new bllService1(Session2).LD_PSGLInterface(p_Str, tcFinancialyear, ref p_Error);
		}

		[OperationContract]
		public clsZipFile LD_AutoPSGLInterface(string p_Str, string tcFinancialyear, string srvSendEmailDet, ref string p_Error) {
			return new bllService1(Session2).LD_AutoPSGLInterface(p_Str, tcFinancialyear, srvSendEmailDet, ref p_Error);
		}

		[OperationContract]
		public string AutoCashBank(string p_ComionStr, string p_LoginDet, string p_Str, string p_UserName, string p_Password, string lcDataString, string tcFirmnumber, string tcFinancialyear, ref string p_msg) {
			return new bllService1(Session2).AutoCashBank(p_ComionStr, p_LoginDet, p_Str, p_UserName, p_Password, lcDataString, tcFirmnumber, tcFinancialyear, ref p_msg);
		}

		[OperationContract]
		public string LD_PayrequestSave(string p_ComionStr, string p_Str, string lcDataString, string tcUserid, string tcUserpass, string tcFirmnumber, string tcFinancialyear, ref string p_Error) {
			return new bllService1(Session2).LD_PayrequestSave(p_ComionStr, p_Str, lcDataString, tcUserid, tcUserpass, tcFirmnumber, tcFinancialyear, ref p_Error);
		}

		[OperationContract]
		[FaultContract(typeof(string))]
		public string LD_SavePayrequest(string lcuploadFileName, int ProductCode, string tcEntryDoneAt, string OptionCalled) {
			return new bllPaymentRequest(Session2).setPaymentRequestModi(lcuploadFileName, ProductCode, tcEntryDoneAt, OptionCalled);
		}

		[OperationContract]
		[FaultContract(typeof(string))]
		public string LD_Save_ProcessReq(string lcuploadFileName) {
			return new bllPaymentRequest(Session2).Payupdate(lcuploadFileName);
		}

		/// <summary>
		/// Forwards well over a hundred positional arguments, many of them int flags. Swapping two
		/// of them here or in the business signature still compiles but changes behavior silently.
		/// Note that tnPoaSeperateFile and tnPoaseperatefile are separate parameters whose names
		/// differ only in case.
		/// </summary>
		[OperationContract]
		public clsZipFile LD_PositionFileExport(string tcDataString, string tcUserid, string tcUserpass, string tcDataCriteria, string tcFirmFilter, DateTime tdPOAdate, string tcStockfile, string tcPOAFile, string tcFilePath, string tcFirmnumber, string
			tcFinancialYear, string tcExportdatafor, int tnPoaSeperateFile, int tnTodelben, int tnPoaseperatefile, int tnIgnoresales, int tnVarmargin, double tnCreditforsalehaircut, string tcVersioncontrol, int tnBranchsort, int tnEntirestock, string tcStockOutputFilename, string tcPoaOutputFilename, int tnExternalpoa, int tnDeducttodayqty, int tnStocklogic, int tnCfshaircut, int tnIpaddress,
			string tcAppType, ref string p_Error, ref clsZipFile toGridVal, int tnLoginFirm, int tnSoftwareprovider, int tnActiveclients, int tnNricfs, int tnHasindicator, int tnProductcontrol, string tcBookType, string tcClientFilter, string tcExchangeCode, int tnIgnoreprovider, string tcSelectedFirms, int tnIgnoreFirm, bool tlMarginacrosscompanies,
			bool tlPoastockacrosscompanies, bool tlIgnoreprodr, int tnNriclearstocks, int tnIgnorePoabenefitflag, int tnPersonalhaircut, int tnIncludemarginstock, int tnIscollateral, int tnProductenabled, int tnCostaverageprice, int tnIgnoreSebimtfmarginstock, int
			tnIncludeSebimtfmarginstock, int tnSeperateT1stock, int tnStockbifurcation, int tnGlobalaverageprice, int tnPortfolioprice, int tnPoabankseperatefile, double tnPoabankhaircut, int tnClearstocksfornonpoa, int tnAboveage, int tnVaratcfhaircut,
			int tnPledgeinvocation, DateTime tdTransactiondate, int tnIgnoreofferforbuy, DateTime tdTranminusdate, int tnPledgenosell, int tnIncludenonpoa, int tnIgnorecusastocks, int tnIgnoreSebimtf, int tnOnlydefaultproduct, int tnIgnorenriclients,
			double tnSarsforsalehaircut, DateTime tdEndTransactiondate, int tnIncludenonpoafreestocks, int tnProductbreakup, int tnGlobalnetaverage, int tnDeliveryAveragePrice, int tnOnlybencusaccount, int Tplus5stockenabled, int tnFastmethod, int
			tnSegmentwise, int tnUsecommonscripmaster, int tnOptType, string tcOmnesysversioncontrol, string tcRupeeseedversioncontrol, int tnIgnoreCashapprovedscrip, int tnFreePoaseperatefile, string tcGreekversioncontrol, int tnProductwisefile,
			double tnCuspaCfshaircut, string tcItmsversioncontrol, string tcHawkeyeversioncontrol, int tnIncrementalfile, DateTime tdIncrementaldate, int tnCcCollateralbenefit, double tnCcAdditionalhaircut, FTPositionParam _param, string tcCumballaVersion,
			int tnIgnoreSuffix, int tn100Percenthaircut, int tnCollateralaspledge, int tnMtfSeperatecollateral, int tnSeperatenonpoafile, int tnCostMarketaverage, string tcSymphonyversioncontrol, int tnExportposition) {
			clsZipFile ReturnData = null;
			bllService1 _loService1 = null;
			// The business object is kept in a local so the finally block can pass it to
			// AppUser.DisposeService whether the export succeeds or throws. If the constructor
			// itself throws, the local is still null at that point.
			try {
				_loService1 = new bllService1(Session2);
				ReturnData = _loService1.LD_PositionFileExport(tcDataString, tcUserid, tcUserpass, tcDataCriteria, tcFirmFilter, tdPOAdate, tcStockfile, tcPOAFile, tcFilePath, tcFirmnumber, tcFinancialYear, tcExportdatafor, tnPoaSeperateFile, tnTodelben, tnPoaseperatefile, tnIgnoresales, tnVarmargin, tnCreditforsalehaircut, tcVersioncontrol, tnBranchsort, tnEntirestock, tcStockOutputFilename, tcPoaOutputFilename, tnExternalpoa, tnDeducttodayqty, tnStocklogic, tnCfshaircut, tnIpaddress,
				tcAppType, ref p_Error, ref toGridVal, tnLoginFirm, tnSoftwareprovider, tnActiveclients, tnNricfs, tnHasindicator, tnProductcontrol, tcBookType, tcClientFilter, tcExchangeCode, tnIgnoreprovider, tcSelectedFirms, tnIgnoreFirm, tlMarginacrosscompanies,
				tlPoastockacrosscompanies, tlIgnoreprodr, tnNriclearstocks, tnIgnorePoabenefitflag, tnPersonalhaircut, tnIncludemarginstock, tnIscollateral, tnProductenabled, tnCostaverageprice, tnIgnoreSebimtfmarginstock, tnIncludeSebimtfmarginstock, tnSeperateT1stock, tnStockbifurcation, tnGlobalaverageprice, tnPortfolioprice, tnPoabankseperatefile, tnPoabankhaircut, tnClearstocksfornonpoa, tnAboveage, tnVaratcfhaircut,
				tnPledgeinvocation, tdTransactiondate, tnIgnoreofferforbuy, tdTranminusdate, tnPledgenosell, tnIncludenonpoa, tnIgnorecusastocks, tnIgnoreSebimtf, tnOnlydefaultproduct, tnIgnorenriclients, tnSarsforsalehaircut, tdEndTransactiondate, tnIncludenonpoafreestocks,
				tnProductbreakup, tnGlobalnetaverage, tnDeliveryAveragePrice, tnOnlybencusaccount, Tplus5stockenabled, tnFastmethod, tnSegmentwise, tnUsecommonscripmaster, tnOptType, tcOmnesysversioncontrol, tcRupeeseedversioncontrol, tnIgnoreCashapprovedscrip, tnFreePoaseperatefile, tcGreekversioncontrol, tnProductwisefile, tnCuspaCfshaircut,
				tcItmsversioncontrol, tcHawkeyeversioncontrol, tnIncrementalfile, tdIncrementaldate, tnCcCollateralbenefit, tnCcAdditionalhaircut, _param, tcCumballaVersion, tnIgnoreSuffix, tn100Percenthaircut, tnCollateralaspledge, tnMtfSeperatecollateral, tnSeperatenonpoafile, tnCostMarketaverage, tcSymphonyversioncontrol, tnExportposition);
			} catch (Exception loError) {
				// Rethrows to the client after the finally block has run. The error text in
				// p_Error is whatever the business layer had set before the failure.
				throw loError;
			} finally {
				AppUser.DisposeService<bllService1>(_loService1, this);
			}
			return ReturnData;
		}

		[OperationContract]
		public clsZipFile Auditmenu(DateTime tdStartdate, DateTime tdEnddate, int tnSelectioncriteria, string tcOperator, string tcFirmnumber, string tcFinancialyear, string tcDatastring, string p_UserName, string p_Password, ref string p_Error) {
			return new bllService1(Session2).Auditmenu(tdStartdate, tdEnddate, tnSelectioncriteria, tcOperator, tcFirmnumber, tcFinancialyear, tcDatastring, p_UserName, p_Password, ref p_Error);
		}

		[OperationContract]
		public clsZipFile Auditdatabase(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, string tcDatastring, string p_UserName, string p_Password, string tcFirmnumber, string tcFinancialyear, ref string p_Error) {
			return new bllService1(Session2).Auditdatabase(tdStartdate, tdEnddate, tcOperator, tcDatastring, p_UserName, p_Password, tcFirmnumber, tcFinancialyear, ref p_Error);
		}

		[OperationContract]
		public clsZipFile AuditBranchMaster(DateTime tdStartdate, DateTime tdEnddate, string tcOperator, string tcDatastring, int tnSelectioncriteria, string p_UserName, string p_Password, string tcFirmnumber, string tcFinancialyear, ref string p_Error) {
			return new bllService1(Session2).AuditBranchMaster(tdStartdate, tdEnddate, tcOperator, tcDatastring, tnSelectioncriteria, p_UserName, p_Password, tcFirmnumber, tcFinancialyear, ref p_Error);
		}

		[OperationContract]
		public clsZipFile LD_Clientinactive(Int32 tnEntiredate, DateTime tdStartdate, DateTime tdEnddate, Int32 tnEntirebranch, String tcBranchcode, String tcSegment, DateTime tdTodaydate, String tcDatastring, String tcUserid, String tcUserpass, String tcFirmnumber, String tcFinancialyear, String tcColCaption, String tcOperationType, String tcFilePath, ref String p_Error, Int32 tnAcrosssegment) {
			return new bllService1(Session2).LD_Clientinactive(tnEntiredate, tdStartdate, tdEnddate, tnEntirebranch, tcBranchcode, tcSegment, tdTodaydate, tcDatastring, tcUserid, tcUserpass, tcFirmnumber, tcFinancialyear, tcColCaption, tcOperationType, tcFilePath, ref p_Error, tnAcrosssegment);
		}

		[OperationContract]
		public clsZipFile LD_TradingStatistics(DateTime tdStartdate, DateTime tdEnddate, Int32 tnDatasessionid, string tcBackend, String tcSegment, String tcMainstring, String tcDatastring, String tcUserid, String tcUserpass, String tcFirmnumber, String tcFinancialyear, String tcColCaption, String tcOperationType, String tcFilePath, Int32 tnAcrosssegment, ref String p_Error) {
			return new bllService1(Session2).LD_TradingStatistics(tdStartdate, tdEnddate, tnDatasessionid, tcBackend, tcSegment, tcMainstring, tcDatastring, tcUserid, tcUserpass, tcFirmnumber, tcFinancialyear, tcColCaption, tcOperationType, tcFilePath, tnAcrosssegment, ref p_Error);
		}

		[OperationContract]
		public clsZipFile getDebtCredtAnalysis(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, DateTime tdMarketDate, DateTime tdPoadate, string tcDatastring, string p_UserName, string p_Password, string tcFirmnumber, string tcFinancialyear, int tnAgeingasperLD, string tcOption, string tcBranchcode, string tcProductcode, string tcSegment, string lcXmlFileName, string tcFirmfilter, ref string p_Error, int tnIncludepreviousyear, out clsZipFile ExportFile, int tnIgnorebounced, int tnSebiAgeing, int tnExcludeInstitution, int tnonlyReconciledentries, int tnTerminalcodejoin, out clsZipFile GridData, out string tcCashpayindate, out string tcFopayindate, int tnIncludesetupaccount, int tnAgeingonTransactiondate, out string tcSebiageingdate, string tcBeneficiarydpid, string tcBeneficiarydpcode, out string tcSebiageingdateMalphodo, out string tcCashpayindateMalphodo, out string tcFopayindateMalphodo, out string tcMalphodoExpFile, string tcColumnHeader, string tcClientcode, int tnTplus2days, int tnCreatedate, int tnTransfermodeclearance, int tnAgeinginallbucket, int tnUserdefined1, int tnUserdefined2, int tnUserdefined3, int tnUserdefined4) {
			return new bllService1(Session2).getDebtCredtAnalysis(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3, tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring, tnTotaldays4, tnTotaldays5, tnTotaldays6, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12, tdMarketDate, tdPoadate, tcDatastring, p_UserName, p_Password, tcFirmnumber, tcFinancialyear, tnAgeingasperLD, tcOption, tcBranchcode, tcProductcode, tcSegment, lcXmlFileName, tcFirmfilter, ref p_Error, tnIncludepreviousyear, out ExportFile, tnIgnorebounced, tnSebiAgeing, tnExcludeInstitution, tnonlyReconciledentries, tnTerminalcodejoin, out GridData, out tcCashpayindate, out tcFopayindate, tnIncludesetupaccount, tnAgeingonTransactiondate, out tcSebiageingdate, tcBeneficiarydpid, tcBeneficiarydpcode, out tcSebiageingdateMalphodo, out tcCashpayindateMalphodo, out tcFopayindateMalphodo, out tcMalphodoExpFile, tcColumnHeader, tcClientcode, tnTplus2days, tnCreatedate, tnTransfermodeclearance, tnAgeinginallbucket, tnUserdefined1, tnUserdefined2, tnUserdefined3, tnUserdefined4);
		}

		[OperationContract]
		public clsZipFile Malphodo(int tnDatasessionid, DateTime tdTransactiondate, string tcDatacriteria, int tnTotaldays1, int tnTotaldays2, int tnTotaldays3, string tcDbfalias, int tnAngleselection, double tnAmount, string tcBackend, int tnIgnorefirmnumber, string tcMainstring, string tcSubstring, int tnTotaldays4, int tnTotaldays5, int tnTotaldays6, int tnTotaldays7, int tnTotaldays8, int tnTotaldays9, int tnTotaldays10, int tnTotaldays11, int tnTotaldays12, DateTime tdMarketDate, DateTime tdPoadate, string tcDatastring, string p_UserName, string p_Password, string tcFirmnumber, string tcFinancialyear, int tnAgeingasperLD, string tcOption, string tcBranchcode, string tcProductcode, string tcSegment, string lcXmlFileName, string tcFirmfilter, ref string p_Error, int tnIncludepreviousyear, out clsZipFile ExportFile, int tnIgnorebounced, int tnSebiAgeing, int tnExcludeInstitution, int tnonlyReconciledentries, int tnTerminalcodejoin, out clsZipFile GridData, out string tcCashpayindate, out string tcFopayindate, int tnIncludesetupaccount, int tnAgeingonTransactiondate, out string tcSebiageingdate, string tcBeneficiarydpid, string tcBeneficiarydpcode, out string tcSebiageingdateMalphodo, out string tcCashpayindateMalphodo, out string tcFopayindateMalphodo, out string tcMalphodoExpFile, string tcColumnHeader = "", string tcClientcode = "", int tnTplus2days = 0, int tnCreatedate = 0, int tnDefSqOff = 0) {
			return new bllService1(Session2).Malphodo(tnDatasessionid, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3, tcDbfalias, tnAngleselection, tnAmount, tcBackend, tnIgnorefirmnumber, tcMainstring, tcSubstring, tnTotaldays4, tnTotaldays5, tnTotaldays6, tnTotaldays7, tnTotaldays8, tnTotaldays9, tnTotaldays10, tnTotaldays11, tnTotaldays12, tdMarketDate, tdPoadate, tcDatastring, p_UserName, p_Password, tcFirmnumber, tcFinancialyear, tnAgeingasperLD, tcOption, tcBranchcode, tcProductcode, tcSegment, lcXmlFileName, tcFirmfilter, ref p_Error, tnIncludepreviousyear, out ExportFile, tnIgnorebounced, tnSebiAgeing, tnExcludeInstitution, tnonlyReconciledentries, tnTerminalcodejoin, out GridData, out tcCashpayindate, out tcFopayindate, tnIncludesetupaccount, tnAgeingonTransactiondate, out tcSebiageingdate, tcBeneficiarydpid, tcBeneficiarydpcode, out tcSebiageingdateMalphodo, out tcCashpayindateMalphodo, out tcFopayindateMalphodo, out tcMalphodoExpFile, tcColumnHeader, tcClientcode, tnTplus2days, tnCreatedate, tnDefSqOff);
		}

		[OperationContract]
		public clsZipFile Sebiblocknewpurchase(string tcFirmfilter, string lcXmlFileName, string OptionName, int tnIgnoreprovider, DateTime tdFinancedate) {
			return new bllLDClassLibrary(Session2).Sebiblocknewpurchase(tcFirmfilter, lcXmlFileName, OptionName, tnIgnoreprovider, tdFinancedate);
		}

		[OperationContract]
		public string LD_MarginFundingSave(DateTime tdStartdate, string tcDatastring, string tcUserid, string tcUserpass, string tcFirmnumber, string tcFinancialyear, string lcXmlFileName, int tnProductgroup, string tcOptionType, ref string p_Error) {
			return new bllService1(Session2).LD_MarginFundingSave(tdStartdate, tcDatastring, tcUserid, tcUserpass, tcFirmnumber, tcFinancialyear, lcXmlFileName, tnProductgroup, tcOptionType, ref p_Error);
		}

		[OperationContract]
		public clsZipFile LD_MarginFundingriskfactorExport(string FileName, string tcFirmFilter, string tcFormulatype, DateTime tdTransactiondate, double tnOssalespercent, string tcOption, double tnRepledgevar) {
			return new bllService1(Session2).LD_MarginFundingriskfactorExport(FileName, tcFirmFilter, tcFormulatype, tdTransactiondate, tnOssalespercent, tcOption, tnRepledgevar);
		}

		[OperationContract]
		public clsZipFile LD_MarginFundingriskfactor(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, String tcMainstring, String tcSubstring, Boolean tlCategoryclient, Int32 tnIgnorespan, Int32 tnClearbalance, double tnOssalesper, int tnClearStocks, String tcFirmFilter, String tcExchangeFilter, String tcDatastring, String tcUserid, String tcUserpass, string tcDatacriteria, String tcFirmnumber, Int32 tnBalancemargin, Int32 tnProductgroup, Int32 tnLoginFirmSetting, String lcXmlFileName, String tcFinancialyear, string OptionType, int tnFuturereceipt, ref string p_Error, out clsZipFile ExpFileDet, String tcFormulatype, Int32 tnExcludeSuspendedscrip, DateTime tdSpandate, Int32 tnIgnorePoabenefitflag, Int32 tnChargeInterest, Int32 tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, Int32 tnExcludefo,
			Int32 tnSetoff, string tcExchangecode, double tnChargeabove, Int32 tnIncludemargin, Int32 tnTransfermodeclearance, DateTime tdTransactiondate, Int32 tnIgnoreAdhoc, Int32 tnIgnorecusaaccount, Int32 tnage, Int32 tnIgnorePOAValuation, Int32 tnDeducttodayqty, DateTime tdPoadate, double tnOssalespercent, string tcOption, int tnIgnoreCashVarmargin, int tnFastmethod, int tnIgnoreFundedstocks, double tnRepledgevar, int tnIntradaymargin, int tnUserdefined1, int tnUserdefined2, int tnUserdefined3, int tnUserdefined4, int tninterestnetmethod, string tcComDerivativesdepositfile, int tnInterest5050mtf) {
			return new bllService1(Session2).LD_MarginFundingriskfactor(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatastring, tcUserid, tcUserpass, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tnLoginFirmSetting, lcXmlFileName, tcFinancialyear, OptionType, tnFuturereceipt, ref p_Error, out ExpFileDet, tcFormulatype, tnExcludeSuspendedscrip, tdSpandate, tnIgnorePoabenefitflag, tnChargeInterest, tnCreditInterest, tdIntstartdate, tdIntenddate, tnExcludefo, tnSetoff, tcExchangecode, tnChargeabove, tnIncludemargin, tnTransfermodeclearance, tdTransactiondate, tnIgnoreAdhoc, tnIgnorecusaaccount, tnage, tnIgnorePOAValuation, tnDeducttodayqty, tdPoadate, tnOssalespercent, tcOption, tnIgnoreCashVarmargin, tnFastmethod, tnIgnoreFundedstocks, tnRepledgevar, tnIntradaymargin, tnUserdefined1, tnUserdefined2, tnUserdefined3, tnUserdefined4, tninterestnetmethod, tcComDerivativesdepositfile, tnInterest5050mtf);
		}

		[OperationContract]
		public clsZipFile LD_MarginFundingBreakup(string tcBackend, int tnDatasessionid, string tcDbfalias, double tnHaircut, DateTime tdStartdate, double tnlosspercentage, double tnProfitpercentage, int tnExcludevb, int tnAngleselection, DateTime tdCashpayindate, DateTime tdFopayindate, String tcMainstring, String tcSubstring, Boolean tlCategoryclient, Int32 tnIgnorespan, Int32 tnClearbalance, int tnOssalesper, int tnClearStocks, String tcFirmFilter, String tcExchangeFilter, String tcDatastring, String tcUserid, String tcUserpass, String tcFinancialyear, string tcDatacriteria, String tcFirmnumber, Int32 tnBalancemargin, Int32 tnProductgroup, Int32 tnLoginFirmSetting, String tcClientcode, String tcBranchcode, String lcXmlFileName, DateTime tdSpandate, int tnTransfermodeclearance, int tnIgnorecusaaccount, int tnAboveage, int tnIgnorePoabenefitflag, DateTime tdPoadate, int tnFastmethod, ref string p_Error) {
			return new bllService1(Session2).LD_MarginFundingBreakup(tcBackend, tnDatasessionid, tcDbfalias, tnHaircut, tdStartdate, tnlosspercentage, tnProfitpercentage, tnExcludevb, tnAngleselection, tdCashpayindate, tdFopayindate, tcMainstring, tcSubstring, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tcDatastring, tcUserid, tcUserpass, tcFinancialyear, tcDatacriteria, tcFirmnumber, tnBalancemargin, tnProductgroup, tnLoginFirmSetting, tcClientcode, tcBranchcode, lcXmlFileName, tdSpandate, tnTransfermodeclearance, tnIgnorecusaaccount, tnAboveage, tnIgnorePoabenefitflag, tdPoadate,
				tnFastmethod, ref p_Error);
		}

		[OperationContract]
		public clsZipFile LD_AutoScheduler(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode, int tnStartvallan, int tnEndvallan, DateTime tdStartdate, DateTime tdEnddate, String tcFirmnumber, int tnIgnorefirmnumber, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, int tnIgnoreexchange, String tchavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientmasterfilter, int tnIgnoreExtra, String tcDatastring, DateTime tdTransactiondate, string tcDatacriteria, Int32 tnTotaldays1, Int32 tnTotaldays2, Int32 tnTotaldays3, Int32 tnTotaldays4, Int32 tnTotaldays5, Int32 tnTotaldays6, int tnAmount, string tcDbfalias, Int32 tnEntiredate, Int32 tnEntirebranch, string tcBranchcode, string tcSegment, DateTime tdTodaydate, int tnSebiturnover, int tnAdjustrefund, string cLdParam1, string cLdParam2, string tcRkDataString, DateTime tdAsOnDate, string tcExchange, bool tbTradeOnsameTerm, string tcLocalOutPutDirectory, string tcCalledFrom, string tcRkBranchCode, string tcComputerName, string tcQuerySelection, bool tbTurnOnStrkPrice, bool tbEntireExchange, string tcScripCode, string tcSegmentType, string tcExpiryDate, string tcStrikePrice, string tcOptionType, string tcUserid, string
			tcUserpass, string tcFinancialyear, string tcOptionName, string tcOperationType, string tcFilePath, int tnCommodity, string tcStockOutputFilename, string tcPositionfile, int tnProductcontrol, int tnEntirecompanies, DateTime tdPoadate, bool tlMarginacrosscompanies, bool tlPoastockacrosscompanies, int tnListboxitem, string tcSelectedFirmnumber, bool tlIgnoreprodr, string tcExportdatafor, int tnIgnoresales, int tnVarmargin, int tnDealermaster, int tnDealerFrontendcode, string tcVersioncontrol, int tnRegionsorting, int tnEntirestock, int tnTodelbenefit, int tnHaircut, int tnProductwise, int tnchkPoa, string tcExchOperation, string tcBooktype, string tcGroupcode, double tnlosspercentage, double tnProfitpercentage, int
			tnExcludevb, DateTime tdCashpayindate, DateTime tdFopayindate, bool tlCategoryclient, int tnIgnorespan, int tnClearbalance, double tnOssalesper, int tnClearStocks, string tcFirmFilter, string tcExchangeFilter, int tnBalancemargin, int tnProductgroup, DateTime tdSpandate, int tnIgnorePoabenefitflag, int lninterestnetmethod, ref string P_Error) {

			// Runs only when the constructor's lookup gave null. An existing session is kept as it
			// is, even if the arguments name a different user or firm. OleClass is forced to
			// false.
			if (Session2 == null) {
				Session2 = new modUser();
				Session2.UserName = tcUserid;
				Session2.Password = tcUserpass;
				Session2.FinancialYear = tcFinancialyear;
				Session2.FirmNumber = tcFirmnumber;
				Session2.DataString = tcDatastring;
				Session2.OleClass = false;
			}
			// Receives Session2 after the fallback above, so the business layer always gets a
			// non-null user object on this path. tnAmount is declared as int here.
			return new bllService1(Session2).LD_AutoScheduler(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan, tdStartdate, tdEnddate, tcFirmnumber, tnIgnorefirmnumber, tnAngleselection, tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tnIgnoreexchange, tchavingfilter, tcTransactiontype, tlIgnorebroughtforward, tcClientmasterfilter, tnIgnoreExtra, tcDatastring, tdTransactiondate, tcDatacriteria, tnTotaldays1, tnTotaldays2, tnTotaldays3, tnTotaldays4, tnTotaldays5, tnTotaldays6, tnAmount, tcDbfalias, tnEntiredate, tnEntirebranch, tcBranchcode, tcSegment, tdTodaydate, tnSebiturnover, tnAdjustrefund, cLdParam1, cLdParam2, tcRkDataString, tdAsOnDate, tcExchange, tbTradeOnsameTerm, tcLocalOutPutDirectory, tcCalledFrom, tcRkBranchCode, tcComputerName, tcQuerySelection, tbTurnOnStrkPrice, tbEntireExchange, tcScripCode, tcSegmentType, tcExpiryDate, tcStrikePrice, tcOptionType, tcUserid, tcUserpass, tcFinancialyear, tcOptionName, tcOperationType, tcFilePath, tnCommodity, tcStockOutputFilename, tcPositionfile, tnProductcontrol, tnEntirecompanies, tdPoadate, tlMarginacrosscompanies, tlPoastockacrosscompanies, tnListboxitem, tcSelectedFirmnumber, tlIgnoreprodr, tcExportdatafor, tnIgnoresales, tnVarmargin, tnDealermaster, tnDealerFrontendcode, tcVersioncontrol, tnRegionsorting, tnEntirestock, tnTodelbenefit, tnHaircut, tnProductwise, tnchkPoa, tcExchOperation, tcBooktype, tcGroupcode, tnlosspercentage, tnProfitpercentage, tnExcludevb, tdCashpayindate, tdFopayindate, tlCategoryclient, tnIgnorespan, tnClearbalance, tnOssalesper, tnClearStocks, tcFirmFilter, tcExchangeFilter, tnBalancemargin, tnProductgroup, tdSpandate, tnIgnorePoabenefitflag, lninterestnetmethod, ref P_Error);
		}

		[OperationContract]
		public DateTime GetCorrectDate(DateTime p_tdTransactiondate, string tcFirmnumber, string tcDatastring, string tcUserid, string tcUserpass, string tcFinancialyear) {
			return new bllService1(Session2).GetCorrectDate(p_tdTransactiondate, tcFirmnumber, tcDatastring, tcUserid, tcUserpass, tcFinancialyear);
		}

		[OperationContract]
		public string LD_DebtCrdtSave(string p_Str, string tcFirmnumber, string tcDatastring, string tcUserid, string tcUserpass, string tcFinancialyear, DateTime dtTrans, string tcDatacriteria, int tnsebiage, ref string p_Error) {
			return new bllService1(Session2).LD_DebtCrdtSave(p_Str, tcFirmnumber, tcDatastring, tcUserid, tcUserpass, tcFinancialyear, dtTrans, tcDatacriteria, tnsebiage, ref p_Error);
		}

		[OperationContract]
		public clsZipFile getSettlementmaster(int tnDatasessionid, int tnAngleselection, string tcDatacriteria, string p_UserName, string p_Password, string tcDatastring, string tcFirmnumber, string tcFinancialyear, string tcExchangecode, string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, ref string p_Error) {
			return new bllService1(Session2).getSettlementmaster(tnDatasessionid, tnAngleselection, tcDatacriteria, p_UserName, p_Password, tcDatastring, tcFirmnumber, tcFinancialyear, tcExchangecode, tcBooktypecode, tnSettlement, tdTransactiondate, ref p_Error);
		}

		[OperationContract]
		public clsZipFile getsetupparameters(int tnDatasessionid, int tnAngleselection, string tcDatastring, string p_UserName, string p_Password, string tcFirmnumber, string tcFinancialyear, ref string p_Error) {
			return new bllService1(Session2).getsetupparameters(tnDatasessionid, tnAngleselection, tcDatastring, p_UserName, p_Password, tcFirmnumber, tcFinancialyear, ref p_Error);
		}

		[OperationContract]
		public List<string> LD_SetJob_Coll(List<string> tcJobName, List<string> tcJobUrl, List<string> tcStartDate, List<string> tcHour, List<string> tcMinuts, List<string> tcUserid, List<string> tcUserpass, List<string> tcDatastring, List<string> Freq) {
			List<string> Output = new List<string>();
			for (int lnCnt = 0; lnCnt < tcJobName.Count; lnCnt++) {
				// A new bllService1 is made for each job. Results are appended in input order, so
				// Output[i] belongs to tcJobName[i].
				string Result = new bllService1(Session2).LD_SetJob(tcJobName[lnCnt], tcJobUrl[lnCnt], tcStartDate[lnCnt], tcHour[lnCnt], tcMinuts[lnCnt], tcUserid[lnCnt], tcUserpass[lnCnt], tcDatastring[lnCnt], Freq[lnCnt]);
				Output.Add(Result);
			}
			return Output;
		}

		[OperationContract]
		public string LD_SetJob(string tcJobName, string tcJobUrl, string tcStartDate, string tcHour, string tcMinuts, string tcUserid, string tcUserpass, string tcDatastring, string Freq) {
			return new bllService1(Session2).LD_SetJob(tcJobName, tcJobUrl, tcStartDate, tcHour, tcMinuts, tcUserid, tcUserpass, tcDatastring, Freq);
		}

		[OperationContract]
		public string GetDate(DateTime tdTransactiondate, out string FOPayindate) {
			string CMPayindate = string.Empty; ;
			new bllPaymentDeterminationReport(Session2).GetDate(tdTransactiondate, out CMPayindate, out FOPayindate);
			return CMPayindate;
		}

		[OperationContract]
		public string LD_AutoPASMfile(string p_Str, ref string p_Error, string tcOption) {
			return new bllService1(Session2).LD_AutoPASMfile(p_Str, ref p_Error, tcOption);
		}

		[OperationContract]
		[FaultContract(typeof(string))]
		public string deletepayreq(string lcXmlFileName, string tcFirm, bool Processreq, String tcOptname) {
			return new bllPaymentRequest(Session2).deletepayreq(lcXmlFileName, tcFirm, Processreq, tcOptname);
		}
	}
}
