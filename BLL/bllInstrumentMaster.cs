using System;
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
            char action = UserActionOf(UserAction);
            if (action == ' ')
                return "Unknown action " + UserAction;
            int rows = ExecuteNonQuery(action == 'A' ? "insert into chequebouncebox values (:firm, :series, :full, :total) on conflict do nothing"
                : action == 'E' ? "update chequebouncebox set boxfull = :full, totalentriesallowed = :total where firmnumber = :firm and boxseries = :series"
                : "delete from chequebouncebox where firmnumber = :firm and boxseries = :series",
                Param(":firm", User?.FirmNumber), Param(":series", cboxseries), Param(":full", nboxfull), Param(":total", ntotalentriesallowed));
            return rows + " box series " + "added changed deleted".Split()["AED".IndexOf(action)];
        }

        public clsZipFile getChequeBounceBoxMaster(out string[] RoleButton)
        {
            RoleButton = RoleButtons("Cheque Bounce Box Master");
            return ToZipFile(GetDataTable("select boxseries, boxfull, totalentriesallowed from chequebouncebox where firmnumber = :firm order by 1", Param(":firm", User?.FirmNumber)));
        }

        // TODO ExProcInstrumentMast (MasterService.ExProcInstrumentMast in MasterService.3.svc.cs)
        public string ExProcInstrumentMast(InstrumentMaterParam vGetProcsInstruMastParam, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO InsertHSNDetails (MasterService.InsertHSNDetails in MasterService.3.svc.cs)
        public string InsertHSNDetails(double nHSNCode, double nSACCode, double nCGSTPercent, double nSGSTPercent, double nIGSTPercent, double nUGSTPercent, string UserAction)
        {
            throw new NotImplementedException();
        }

        // TODO getDosInstMast (MasterService.getDosInstMast in MasterService.3.svc.cs)
        public clsZipFile getDosInstMast(string tcfilename, int tncopies, int tnFileType, string tcFirmname, out string p_OutputType)
        {
            p_OutputType = default(string);
            throw new NotImplementedException();
        }

        // TODO getHSNDetails (MasterService.getHSNDetails in MasterService.3.svc.cs)
        public clsZipFile getHSNDetails(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getInstrumentDetails (MasterService.getInstrumentDetails in MasterService.3.svc.cs)
        public clsZipFile getInstrumentDetails(out string[] RoleButton)
        {
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }
    }
}
