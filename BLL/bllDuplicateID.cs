/*
 * Reports rows that share one identifier (PAN, bank account, mobile number or email) within the
 * chosen branches or families, leaving the search to BLLDuplicateEntryReports.Duplicates. The
 * screen's angle selection is an index into IdColumns. GetBranch fills the branch or family pick
 * list. The results go out as grid data, an XML report file or a print file.
 */
using System;
using System.Data;
using Model;

namespace BLL
{
    public class bllDuplicateID : bllBase
    {
        /// <summary>
        /// The angle selection indexes this array: 0 pan, 1 bankaccount, 2 mobileno, 3 email.
        /// </summary>
        static readonly string[] IdColumns = { "pan", "bankaccount", "mobileno", "email" };

        public bllDuplicateID(modUser user) : base(user)
        {
        }

        /// <summary>Families with lcOption "F", else branches.</summary>
        public clsZipFile GetBranch(string lcOption)
        {
            // The option is trimmed and upper-cased, so " family" selects families and null
            // selects branches. Both queries alias their columns to code and name, so the caller
            // reads one shape.
            return ToZipFile(GetDataTable((lcOption ?? "").Trim().ToUpper().StartsWith("F") ? "select familycode code, familyname name from familymaster where firmnumber = :firm order by 1"
                : "select branchcode code, branchname name from branchmaster where firmnumber = :firm order by 1", Param(":firm", User.FirmNumber)));
        }

        DataTable Rows(int entireBranch, string branches, int entireFamily, string families, int angle, string main, string sub)
        {
            // An angle outside 0 to 3, such as 4 or -1, falls back to index 0, which is pan.
            return new BLLDuplicateEntryReports(User).Duplicates(IdColumns[angle >= 0 && angle < IdColumns.Length ? angle : 0], User.FirmNumber, 0, entireBranch, branches, entireFamily, families, main, sub);
        }

        public clsZipFile GetDuplicateID(int lnEntireBranch, string lcBranchcode, int lnEntireFamily, string lcFamily, int tnAngleselection, string p_OutputType)
        {
            DataTable rows = Rows(lnEntireBranch, lcBranchcode, lnEntireFamily, lcFamily, tnAngleselection, "", "");
            // "XML" in any case writes the report file DuplicateID.xml. Any other output type
            // returns the rows as grid data.
            return string.Equals(p_OutputType, "XML", StringComparison.OrdinalIgnoreCase) ? WriteReportFile(rows, "DuplicateID.xml", "", "") : ToZipFile(rows);
        }

        public clsZipFile GetDuplicateIDDosFile(int lnEntireBranch, string lcBranchcode, int lnEntireFamily, string lcFamily, int tnAngleselection, int tnDatasessionid, string tcBackend,
            string tcDbfalias, string tcMainstring, string tcSubstring, string p_xmlfile, string lctxtfilename, int tncopies, string lccompanyname, string p_OutputType)
        {
            bool xml = string.Equals(p_OutputType, "XML", StringComparison.OrdinalIgnoreCase);
            string outputType;
            // XML output goes to p_xmlfile as file type 2. Anything else goes to lctxtfilename as
            // type 1. The returned output type is discarded.
            return PrintFile(Rows(lnEntireBranch, lcBranchcode, lnEntireFamily, lcFamily, tnAngleselection, tcMainstring, tcSubstring), xml ? p_xmlfile : lctxtfilename, xml ? 2 : 1,
                "DuplicateID", "", out outputType, lccompanyname, tncopies);
        }
    }
}
