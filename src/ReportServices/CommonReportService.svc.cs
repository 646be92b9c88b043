/*
 * Exposes a DevExpress ReportService with SilverlightFaultBehavior applied; the constructor adds
 * nothing to the inherited behavior.
 */
using DevExpress.XtraReports.Service;
using FenraTo.Web.Helper;
using System.ServiceModel;

namespace FenraTo.Web.ReportServices {
	[SilverlightFaultBehavior]
	public class CommonReportService : ReportService {
		string reportNumber = string.Empty;
		public CommonReportService() {
			

		}
	}
}
