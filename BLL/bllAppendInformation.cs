/*
 * Creates, lists and updates firms in multicompany.
 */
using Model;

namespace BLL
{
    public class bllAppendInformation : bllBase
    {
        public bllAppendInformation(modUser user) : base(user)
        {
        }

        /// <summary>Adds the firm to multicompany; false when its number is already there.</summary>
        public bool CreateFirm(AppendInformationSC mAppendInformationSC)
        {
            // The result is true only when exactly one row went in. An existing firm number hits
            // the conflict, so no row is inserted.
            return ExecuteNonQuery("insert into multicompany (firmnumber, firmname, financialyear) values (:firm, :name, :finyear) on conflict do nothing",
                Param(":firm", mAppendInformationSC.FirmNumber), Param(":name", mAppendInformationSC.FirmName), Param(":finyear", mAppendInformationSC.FinancialYear)) == 1;
        }

        public clsZipFile GetFirmList()
        {
            // Lists every firm, not only the user's.
            return ToZipFile(GetDataTable("select firmnumber, firmname, financialyear from multicompany order by firmnumber"));
        }

        public string SaveFirmList(AppendInformationSC mData)
        {
            // A null financial year keeps the stored one, but the name is always overwritten.
            int saved = ExecuteNonQuery("update multicompany set firmname = :name, financialyear = coalesce(:finyear, financialyear) where firmnumber = :firm",
                Param(":firm", mData.FirmNumber), Param(":name", mData.FirmName), Param(":finyear", mData.FinancialYear));
            // When no row is updated, the firm number was not found.
            return "Firm " + mData.FirmNumber + (saved == 0 ? " not found" : " saved");
        }
    }
}
