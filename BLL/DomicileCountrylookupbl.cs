/*
 * Keeps each firm's domicile country entries per financial year and lists countries. Both getters
 * first switch to the supplied login with UseLogin and then query. The save uses the firm and year
 * passed in, not the user's.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;

namespace BLL
{
    public class DomicileCountrylookupbl : bllBase
    {
        public DomicileCountrylookupbl(modUser modUser) : base(modUser)
        {
        }

        public clsZipFile GetCountry(string datastring, string uid, string pass)
        {
            UseLogin(uid, pass, datastring);
            return ToZipFile(GetDataTable("select countrycode, countryname from countrymaster order by countryname"));
        }

        public string InsertDomicileCountryLookup(DomicileCountryLookup mDomicileCountryLookup, string FirmNumber, string FinYear)
        {
            // The upsert keys on firm, year, family flag and code, so saving the same key again
            // replaces only the country. No column list is named, so the values must follow the
            // table's column order.
            ExecuteNonQuery(@"insert into domicilecountry values (:firm, :year, :fam, :code, :country)
 on conflict (firmnumber, financialyear, isfamily, code) do update set countrycode = excluded.countrycode",
                Param(":firm", FirmNumber), Param(":year", FinYear), Param(":fam", mDomicileCountryLookup.IsFamily), Param(":code", mDomicileCountryLookup.Code),
                Param(":country", mDomicileCountryLookup.Country));
            return "Domicile country saved.";
        }

        public clsZipFile GetDomicileCountry(string datastring, string uid, string pass, string Firmnumber)
        {
            UseLogin(uid, pass, datastring);
            // The firm comes from the argument rather than the user, and every year's rows are
            // returned.
            return ToZipFile(GetDataTable("select * from domicilecountry where firmnumber = :firm order by financialyear, isfamily, code", Param(":firm", Firmnumber)));
        }
    }
}
