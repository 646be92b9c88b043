/*
 * Exposes a DevExpress ReportService under the mailing path; all of its behavior is inherited, and
 * the constructor adds nothing.
 */
using DevExpress.XtraReports.Service;
using FenraTo.Web.Helper;
using System.ServiceModel;
using BLL;
using Model;


namespace FenraTo.Web.Mailing
{
    public class MailSending : ReportService
    {
        public MailSending ()
		{

		}
    }
}
