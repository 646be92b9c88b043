/*
 * Keeps the firm's narration master. One method saves a narration according to the user's action.
 * The others list the firm's narrations as a zipped table with the screen's role buttons, as a
 * print file, or filtered to bounce screens. Every query and write binds the current user's firm
 * number. The list and the print share the Narrations query, so both carry the same three columns
 * in code order.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllNarrationMaster : bllBase
    {
        public bllNarrationMaster(modUser user) : base(user)
        {
        }

        /// <summary>Saves a narration for the screen OptionName.</summary>
        public string ExProcNarrtionMast(NarrationParam vGetProcsNarrationMastParam, string UserAction, string OptionName)
        {
            NarrationParam p = vGetProcsNarrationMastParam;
            // The add statement skips a firm and code pair that already exists, through on
            // conflict do nothing. Edit and delete key on firm and code alone, so an edit also
            // rewrites the option name with OptionName.
            return SaveByAction("Narration " + p.NarrationCode, UserAction,
                "insert into narrationmaster values (:firm, :code, :text, :opt) on conflict do nothing",
                "update narrationmaster set narration = :text, optionname = :opt where firmnumber = :firm and narrationcode = :code",
                "delete from narrationmaster where firmnumber = :firm and narrationcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", p.NarrationCode), Param(":text", p.Narration), Param(":opt", OptionName));
        }

        /// <summary>Print file of the narrations; tnFileType 2 writes XML, else CSV, as p_OutputType says.</summary>
        public clsZipFile getDosNarrMast(string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            return PrintFile(Narrations(), tcfilename, tnFileType, "NarrationMaster", "Code,Narration,Option", out p_OutputType, tcFirmname, tncopies);
        }

        public clsZipFile getNarrtionMasterDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Narration Master");
            return ToZipFile(Narrations());
        }

        DataTable Narrations()
        {
            // order by 1 sorts on narrationcode, the first selected column.
            return GetDataTable("select narrationcode, narration, optionname from narrationmaster where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber));
        }

        /// <summary>The cheque-bounce narrations: those offered on a screen whose name speaks of a bounce.</summary>
        public clsZipFile getChqbouncemaster(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Cheque Bounce Master");
            // ilike makes the test case-insensitive, so option names holding "Bounce" or "BOUNCE"
            // both qualify.
            return ToZipFile(GetDataTable("select narrationcode, narration, optionname from narrationmaster where firmnumber = :firm and optionname ilike '%bounce%' order by 1",
                Param(":firm", User?.FirmNumber)));
        }
    }
}
