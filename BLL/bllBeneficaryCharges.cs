using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class bllBeneficaryCharges : bllBase
    {
        public bllBeneficaryCharges(modUser user) : base(user)
        {
        }

        /// <summary>The book types of the exchange for the firm (the login's when none), from its book type groups and settlements.</summary>
        public clsZipFile BookTypeCode(string ExchCode, string FirmNumber)
        {
            return ToZipFile(GetDataTable("SELECT booktype AS booktypecode FROM exchbookgroup WHERE firmnumber = :firm AND exchangecode = :exch " +
                "UNION SELECT booktypecode FROM settlementmaster WHERE firmnumber = :firm AND exchangecode = :exch ORDER BY 1",
                Param(":firm", string.IsNullOrWhiteSpace(FirmNumber) ? User.FirmNumber : FirmNumber), Param(":exch", ExchCode)));
        }

        public clsZipFile bllBenChargesFill(string pOptionName)
        {
            return ToZipFile(GetDataTable("SELECT exchangecode, booktypecode, chargerate, minimumcharge FROM benchargesetup WHERE firmnumber = :firm AND optionname = :opt ORDER BY 1, 2",
                Param(":firm", User.FirmNumber), Param(":opt", pOptionName)));
        }

        public void bllInsertData(BenCharParam param, string scheduleId, string fileGenerate, ref string functionName, ref clsZipFile zipFile, ref string errorCode, ref string errorMessage, ref string returnThrow)
        {
            throw new NotImplementedException();
        }
    }
}
