/*
 * Maintains three firm-scoped masters: cheque bounce box series, instruments, and HSN/SAC tax
 * percentages. Each master has a loader that also fills the role buttons for its screen title, and
 * a save method that takes the user action. The cheque box save resolves the action itself, while
 * the other saves hand insert, update and delete statements to SaveByAction. The private
 * Instruments query feeds both the instrument grid and its print file, so both list the same
 * columns in the same order.
 */
using System.Data;
using Model;

namespace BLL
{
    public class bllInstrumentMaster : bllBase
    {
        public bllInstrumentMaster(modUser user) : base(user)
        {
        }

        /// <summary>Adds ('A'), changes ('E') or deletes ('D') one of the firm's cheque bounce box series.</summary>
        public string InsertUpdateChqBox(string cboxseries, int nboxfull, int ntotalentriesallowed, string UserAction)
        {
            // UserActionOf turns the action text into one char, and a blank char stands for an
            // unrecognised action, reported before any statement runs.
            char action = UserActionOf(UserAction);
            if (action == ' ')
                return "Unknown action " + UserAction;
            // Any action other than 'A' or 'E' runs the delete statement; all four parameters go
            // to whichever statement is chosen, though delete uses only firm and series.
            int rows = ExecuteNonQuery(action == 'A' ? "insert into chequebouncebox values (:firm, :series, :full, :total) on conflict do nothing"
                : action == 'E' ? "update chequebouncebox set boxfull = :full, totalentriesallowed = :total where firmnumber = :firm and boxseries = :series"
                : "delete from chequebouncebox where firmnumber = :firm and boxseries = :series",
                Param(":firm", User?.FirmNumber), Param(":series", cboxseries), Param(":full", nboxfull), Param(":total", ntotalentriesallowed));
            // Worked example: action 'E' with one row updated gives "AED".IndexOf('E') = 1, which
            // picks "changed", so the result is "1 box series changed"; an insert skipped by the
            // conflict clause reports "0 box series added".
            return rows + " box series " + "added changed deleted".Split()["AED".IndexOf(action)];
        }

        public clsZipFile getChequeBounceBoxMaster(out string[] RoleButton)
        {
            // RoleButton is filled from the screen title before the rows are read, the same
            // pattern the HSN and instrument loaders use.
            RoleButton = RoleButtons("Cheque Bounce Box Master");
            return ToZipFile(GetDataTable("select boxseries, boxfull, totalentriesallowed from chequebouncebox where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        public string ExProcInstrumentMast(InstrumentMaterParam vGetProcsInstruMastParam, string UserAction)
        {
            InstrumentMaterParam p = vGetProcsInstruMastParam;
            return SaveByAction("Instrument " + p.InstrumentCode, UserAction,
                "insert into instrumentmaster values (:firm, :code, :name) on conflict do nothing",
                "update instrumentmaster set instrumentname = :name where firmnumber = :firm and instrumentcode = :code",
                "delete from instrumentmaster where firmnumber = :firm and instrumentcode = :code",
                Param(":firm", User?.FirmNumber), Param(":code", p.InstrumentCode), Param(":name", p.InstrumentName));
        }

        /// <summary>A code's CGST, SGST, IGST and UGST percentages; the code is an HSN code, or with nHSNCode 0 a SAC code.</summary>
        public string InsertHSNDetails(double nHSNCode, double nSACCode, double nCGSTPercent, double nSGSTPercent, double nIGSTPercent, double nUGSTPercent, string UserAction)
        {
            // The label uses the HSN code when it is nonzero, otherwise the SAC code, e.g. 0 and
            // 998311 give "SAC code 998311"; update and delete match on both codes, so a row is
            // identified by the pair.
            return SaveByAction(nHSNCode != 0 ? "HSN code " + nHSNCode : "SAC code " + nSACCode, UserAction,
                "insert into hsnmaster values (:firm, :hsn, :sac, :cgst, :sgst, :igst, :ugst) on conflict do nothing",
                "update hsnmaster set cgst = :cgst, sgst = :sgst, igst = :igst, ugst = :ugst where firmnumber = :firm and hsncode = :hsn and saccode = :sac",
                "delete from hsnmaster where firmnumber = :firm and hsncode = :hsn and saccode = :sac",
                Param(":firm", User?.FirmNumber), Param(":hsn", nHSNCode), Param(":sac", nSACCode), Param(":cgst", nCGSTPercent),
                Param(":sgst", nSGSTPercent), Param(":igst", nIGSTPercent), Param(":ugst", nUGSTPercent));
        }

        /// <summary>Print file of the instruments; tnFileType 2 writes XML, else CSV, as p_OutputType says.</summary>
        public clsZipFile getDosInstMast(string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            // The two-column instrument table goes out under report name "InstrumentMaster" with
            // header text "Code,Instrument", and PrintFile sets p_OutputType.
            return PrintFile(Instruments(), tcfilename, tnFileType, "InstrumentMaster", "Code,Instrument", out p_OutputType, tcFirmname, tncopies);
        }

        public clsZipFile getHSNDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("HSN Master");
            // Sorting by HSN then SAC puts SAC-only rows, whose HSN code is 0, ahead of rows with
            // a positive HSN code.
            return ToZipFile(GetDataTable("select hsncode, saccode, cgst, sgst, igst, ugst from hsnmaster where firmnumber = :firm order by 1, 2", Param(":firm", User?.FirmNumber)));
        }

        public clsZipFile getInstrumentDetails(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Instrument Master");
            return ToZipFile(Instruments());
        }

        /// <summary>
        /// Shared by getInstrumentDetails and getDosInstMast, so the grid and the print file list
        /// instruments in the same code order.
        /// </summary>
        DataTable Instruments()
        {
            return GetDataTable("select instrumentcode, instrumentname from instrumentmaster where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber));
        }
    }
}
