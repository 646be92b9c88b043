using System;
using System.Linq;
using Model;

namespace BLL
{
    /// <summary>Execution dates of depository instructions (dpinstruction): pledge ones (kinds P, U) when tnPledgeinstruction is 1, else the others.</summary>
    public class bllChExecDate : bllBase
    {
        public bllChExecDate(modUser user) : base(user)
        {
        }

        /// <summary>The instructions of the depository and exchange (empty for all) due on the old date, within the serial and batch ranges unless their whole is asked.</summary>
        public clsZipFile GetChangeExecdateDet(string tcDepository, string tcExchangecode, int tnEntireserialno, long tnStartserialno, long tnEndserialno, DateTime tdOldExecutiondate, int tnOnlybentoclient, int tnPledgeinstruction, int tnEntirebatch, long tnStartbatchnumber, long tnEndbatchnumber)
        {
            return ToZipFile(GetDataTable("select instructionid, kind, depository, exchangecode, serialno, batchno, executiondate, clientcode, scripcode, quantity, status from dpinstruction " +
                "where firmnumber = :firm and executiondate = :od and (:dep = '' or depository = :dep) and (:ex = '' or exchangecode = :ex) and (kind in ('P', 'U')) = (:pl = 1) " +
                "and (:es = 1 or serialno between :ss and :se) and (:eb = 1 or batchno between :bs and :be) and (:ben = 0 or bentoclient) order by serialno, instructionid",
                Param(":firm", User?.FirmNumber), Param(":od", tdOldExecutiondate.Date), Param(":dep", (tcDepository ?? "").Trim()), Param(":ex", (tcExchangecode ?? "").Trim()),
                Param(":pl", tnPledgeinstruction), Param(":es", tnEntireserialno), Param(":ss", tnStartserialno), Param(":se", tnEndserialno), Param(":eb", tnEntirebatch),
                Param(":bs", tnStartbatchnumber), Param(":be", tnEndbatchnumber), Param(":ben", tnOnlybentoclient)));
        }

        /// <summary>Moves the instructions whose ids begin the file's lines (of the status given, any when empty) to the new date; true when any moved.</summary>
        public bool SaveChangeExecDate(DateTime tdNewExecutiondate, string FileName, int tnPledgeinstruction, string tcOptionType, string tcCurrentstatus)
        {
            int[] ids = ReadUpload(FileName).Select(f => int.Parse(f[0])).ToArray();
            return ExecuteNonQuery("update dpinstruction set executiondate = :nd where firmnumber = :firm and instructionid = any(:ids) and (kind in ('P', 'U')) = (:pl = 1) and (:st = '' or status = :st)",
                Param(":nd", tdNewExecutiondate.Date), Param(":firm", User?.FirmNumber), Param(":ids", ids), Param(":pl", tnPledgeinstruction), Param(":st", (tcCurrentstatus ?? "").Trim())) > 0;
        }
    }
}
