/*
 * Lists, fetches and saves the scanned documents of the firm's clients, each stored with its
 * image. The two list methods return codes, names and counts but no image. getScanImageUpload
 * returns one document with its image, and getScanUpload adds, changes or deletes one through
 * SaveByAction.
 */
using Model;

namespace BLL
{
    /// <summary>A client's scanned documents (clientscandocument), the image stored with each.</summary>
    public class bllScanUploadDetails : bllBase
    {
        public bllScanUploadDetails(modUser user) : base(user)
        {
        }

        /// <summary>The documents (without their images) of the client, branch and document id the criteria give (any, for one left empty).</summary>
        public clsZipFile GetScanImageDetails(getClientListCrietria objGetClientListCrietria)
        {
            // The inner join drops documents whose client is not in clientmaster; each empty
            // criterion matches everything, so all-empty criteria list every document of the firm.
            return ToZipFile(GetDataTable("select d.clientcode, c.clientname, c.branchcode, d.documentid, d.documentname, d.uploaddate from clientscandocument d join clientmaster c using (firmnumber, clientcode) " +
                "where d.firmnumber = :firm and (:code = '' or d.clientcode = :code) and (:branch = '' or c.branchcode = :branch) and (:doc = '' or d.documentid = :doc) order by 1, 4",
                Param(":firm", User?.FirmNumber), Param(":code", objGetClientListCrietria.ClientCode ?? ""), Param(":branch", objGetClientListCrietria.BranchCode ?? ""),
                Param(":doc", objGetClientListCrietria.DocumentID ?? "")));
        }

        /// <summary>The clients whose name (tnAngleSelection 1) or code (else) holds tcMainString, with how many documents each has.</summary>
        public clsZipFile GetScanUploadMasters(int tnAngleSelection, string tcMainString)
        {
            // The left join keeps clients with no documents, for whom count(d.documentid) gives 0;
            // the search matches anywhere in the chosen column, ignoring case.
            return ToZipFile(GetDataTable("select c.clientcode, c.clientname, count(d.documentid) documents from clientmaster c left join clientscandocument d using (firmnumber, clientcode) " +
                "where c.firmnumber = :firm and " + (tnAngleSelection == 1 ? "c.clientname" : "c.clientcode") + " ilike '%' || :s || '%' group by 1, 2 order by 1",
                Param(":firm", User?.FirmNumber), Param(":s", tcMainString ?? "")));
        }

        public clsZipFile getScanImageUpload(string Clientcode, string DocumentID)
        {
            // Both keys are matched exactly, and a null code or id is sent as an empty string.
            return ToZipFile(GetList<getClientListCrietria>("select clientcode, documentid, documentname, image from clientscandocument where firmnumber = :firm and clientcode = :code and documentid = :doc",
                Param(":firm", User?.FirmNumber), Param(":code", Clientcode ?? ""), Param(":doc", DocumentID ?? "")));
        }

        public string getScanUpload(getClientListCrietria objGetClientListCrietria, string UserAction)
        {
            // For an add, MissingClient runs first, and a non-null result from it is returned
            // instead of saving; otherwise SaveByAction runs. The insert's exists clause repeats
            // the client check inside the statement, so no row is written for an unknown client,
            // and the update also sets uploaddate to today.
            return (UserActionOf(UserAction) == 'A' ? MissingClient(objGetClientListCrietria.ClientCode) : null) ?? SaveByAction("Document " + objGetClientListCrietria.DocumentID + " of client " + objGetClientListCrietria.ClientCode, UserAction,
                "insert into clientscandocument select :firm, :code, :doc, :name, :image where exists (select 1 from clientmaster where firmnumber = :firm and clientcode = :code) on conflict do nothing",
                "update clientscandocument set documentname = :name, image = :image, uploaddate = current_date where firmnumber = :firm and clientcode = :code and documentid = :doc",
                "delete from clientscandocument where firmnumber = :firm and clientcode = :code and documentid = :doc",
                Param(":firm", User?.FirmNumber), Param(":code", objGetClientListCrietria.ClientCode), Param(":doc", objGetClientListCrietria.DocumentID),
                Param(":name", objGetClientListCrietria.DocumentName), Param(":image", objGetClientListCrietria.Image));
        }
    }
}
