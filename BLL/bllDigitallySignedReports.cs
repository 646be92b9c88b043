using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllDigitallySignedReports : bllBase
    {
        public bllDigitallySignedReports(modUser user) : base(user)
        {
        }

        /// <summary>The reports the firm sends its clients by mail (emailfaxautomate), each with how many clients get it.</summary>
        public clsZipFile getreportdetails()
        {
            return ToZipFile(GetDataTable("select reportcode, max(reportname) as reportname, count(*) as clients from emailfaxautomate where firmnumber = :firm and byemail group by reportcode order by 1",
                Param(":firm", User.FirmNumber)));
        }

        /// <summary>The user's own folder in the download folder, made when missing.</summary>
        public string getUserProfDownldLoctn()
        {
            string folder = getDownloadPath(SafeFileName(User.UserName, "user"), false);
            Directory.CreateDirectory(folder);
            return folder + Path.DirectorySeparatorChar;
        }

        /// <summary>1 when the firm has settlements on a commodity (segment COM) exchange, else 0.</summary>
        public int CheckCommodityFirm()
        {
            return Convert.ToInt32(ExecuteScalar("select count(*) from exchangemaster e where e.segment = 'COM' and exists (select 1 from settlementmaster s " +
                "where s.firmnumber = :firm and s.exchangecode = e.exchangecode)", Param(":firm", User.FirmNumber))) > 0 ? 1 : 0;
        }

        /// <summary>Joins the signed files listed, read from the folder RptLocation of the download folder, into one file there (Combined_*.dat).</summary>
        public clsZipFile CombineDatFilesServ(List<PDFStatus> pdfStatuslist, string RptLocation)
        {
            string folder = SafeFileName(RptLocation, "");
            var files = (pdfStatuslist ?? new List<PDFStatus>()).Where(p => p.Signed).Select(p => getDownloadPath(Path.Combine(folder, SafeFileName(p.FileName, "")), false))
                .Where(File.Exists).ToList();
            if (files.Count == 0)
                return null;
            string name = Path.Combine(folder, "Combined_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".dat");
            using (Stream combined = File.Create(getDownloadPath(name, false)))
                foreach (string file in files)
                    using (Stream part = File.OpenRead(file))
                        part.CopyTo(combined);
            return new clsZipFile { ZipName = name };
        }
    }
}
