using System.Data;
using System.IO;
using System.Linq;
using Model;

namespace BLL
{
    public class bllQueryFIIConfDetails : bllBase
    {
        const string Columns = "select f.owncode, f.segment, f.formatno, f.filename, f.content from fiiconfformat f ";

        public bllQueryFIIConfDetails(modUser user) : base(user)
        {
        }

        /// <summary>The client's format tnFormatNumber in the segment; tnNextFormatNo is the next free format number there.</summary>
        public clsZipFile GetQueryFIICheckGet_Details(string tcClientCode, string tcSegment, int tnFormatNumber, string tcUserState, out int tnNextFormatNo)
        {
            tnNextFormatNo = Formats(tcClientCode, tcSegment, 0).Rows.Cast<DataRow>().Select(r => (int)r["formatno"]).DefaultIfEmpty(0).Max() + 1;
            return ToZipFile(Formats(tcClientCode, tcSegment, tnFormatNumber));
        }

        /// <summary>Saves the format with the text of the file fileName (in the download folder) that it names; a change without a file keeps the one saved.</summary>
        public string GetQueryFIIConfMasterUpdate(QueryFIIConfDetailsParam vQueryFIIConfParam, string filePath, string fileName, string UserAction)
        {
            var q = vQueryFIIConfParam;
            string content = UserActionOf(UserAction) == 'D' || string.IsNullOrEmpty(fileName) ? null : File.ReadAllText(getDownloadPath(SafeFileName(fileName, "")));
            return SaveByAction("FII confirmation format " + q.OwnCode + " " + q.Segment + " " + q.FormatNo, UserAction,
                "insert into fiiconfformat values (:firm, :own, :seg, :fmt, :file, :content) on conflict do nothing",
                "update fiiconfformat set filename = coalesce(:file, filename), content = coalesce(:content, content) where firmnumber = :firm and owncode = :own and segment = :seg and formatno = :fmt",
                "delete from fiiconfformat where firmnumber = :firm and owncode = :own and segment = :seg and formatno = :fmt",
                Param(":firm", User?.FirmNumber), Param(":own", q.OwnCode), Param(":seg", q.Segment), Param(":fmt", q.FormatNo), Param(":file", fileName), Param(":content", content));
        }

        /// <summary>With SearchRecord, the formats of the own code, segment and format number (each: any when empty or 0); else all, as PagedLoad gives them.</summary>
        public clsZipFile GetQueryFIIConfMasterView(int? vRecordnumber, bool AllRecords, out int vCount, bool SearchRecord, string lcOownCode, string lcSegment, int lnFormatNumber, string tcOptionType, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "FII Confirmation Master");
            return PagedLoad(SearchRecord ? Formats(lcOownCode, lcSegment, lnFormatNumber) : Formats("", "", 0), vRecordnumber, AllRecords, out vCount);
        }

        /// <summary>The formats whose own code or client name holds lcSearchstring, in the segment lcSubString (any when empty).</summary>
        public clsZipFile SearchQueryFIIConfMaster(string lcSearchstring, string lcSubString)
        {
            return ToZipFile(GetDataTable(Columns + "left join clientmaster c on c.firmnumber = f.firmnumber and c.clientcode = f.owncode where f.firmnumber = :firm " +
                "and (f.owncode ilike '%' || :s || '%' or c.clientname ilike '%' || :s || '%') and coalesce(:seg, '') in ('', f.segment) order by 1, 2, 3",
                Param(":firm", User?.FirmNumber), Param(":s", lcSearchstring ?? ""), Param(":seg", lcSubString)));
        }

        DataTable Formats(string ownCode, string segment, int formatNo)
        {
            return GetDataTable(Columns + "where f.firmnumber = :firm and coalesce(:own, '') in ('', f.owncode) and coalesce(:seg, '') in ('', f.segment) and :fmt in (0, f.formatno) order by 1, 2, 3",
                Param(":firm", User?.FirmNumber), Param(":own", ownCode), Param(":seg", segment), Param(":fmt", formatNo));
        }
    }
}
