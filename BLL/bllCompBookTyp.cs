using System;
using System.Globalization;
using System.Linq;
using Model;

namespace BLL
{
    public class bllCompBookTyp : bllBase
    {
        public bllCompBookTyp(modUser user) : base(user)
        {
        }

        /// <summary>Saves the dispatches of the uploaded file that CourierFile names, one a line: courier code|POD number|date (dd/MM/yyyy)|client code;
        /// a POD number the courier already has is changed.</summary>
        public string InsertUpCorierDispatch(string CourierFile)
        {
            int saved = 0;
            foreach (string[] field in ReadUpload(CourierFile))
                saved += ExecuteNonQuery("insert into courierdispatch values (:firm, :courier, :pod, :dt, :client) on conflict (firmnumber, couriercode, podnumber) do update set dispatchdate = :dt, clientcode = :client",
                    Param(":firm", User?.FirmNumber), Param(":courier", field[0].Trim()), Param(":pod", field[1].Trim()),
                    Param(":dt", DateTime.ParseExact(field[2].Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture)), Param(":client", field.Length > 3 ? field[3].Trim() : null));
            return saved + " dispatch(es) saved";
        }

        public clsZipFile getCourierGridDetails(string tcCourierCode, DateTime tdCourierdate)
        {
            return ToZipFile(GetDataTable("select d.podnumber, d.dispatchdate, d.clientcode, c.clientname from courierdispatch d left join clientmaster c using (firmnumber, clientcode) " +
                "where d.firmnumber = :firm and d.couriercode = :courier and d.dispatchdate = :dt order by 1", Param(":firm", User?.FirmNumber), Param(":courier", tcCourierCode), Param(":dt", tdCourierdate.Date)));
        }

        /// <summary>The couriers whose code or name holds tcMainstring, by name when tcOrdercriteria says "name", else by code.</summary>
        public clsZipFile getCouriermaster(string tcOrdercriteria, string tcMainstring)
        {
            return ToZipFile(GetDataTable("select couriercode, couriername from couriermaster where couriercode ilike :s or couriername ilike :s " +
                "order by case when :o ilike '%name%' then couriername else couriercode end", Param(":s", "%" + tcMainstring + "%"), Param(":o", tcOrdercriteria ?? "")));
        }

        // TODO ScripSearch (MasterService.ScripSearch in MasterService.8.svc.cs)
        public clsZipFile ScripSearch(string tcmainstring)
        {
            throw new NotImplementedException();
        }

        // TODO Scripexbooktypeadd (MasterService.Scripexbooktypeadd in MasterService.8.svc.cs)
        public string Scripexbooktypeadd(string tcScripcode, string tcScripxmlfile)
        {
            throw new NotImplementedException();
        }

        // TODO getScripCodedetails (MasterService.getScripCodedetails in MasterService.8.svc.cs)
        public clsZipFile getScripCodedetails(int? vRecordnumber, bool AllRecords, string tcOptionType, out int Count, out string[] RoleButton)
        {
            Count = default(int);
            RoleButton = default(string[]);
            throw new NotImplementedException();
        }

        // TODO getScripexbooktype (MasterService.getScripexbooktype in MasterService.8.svc.cs)
        public clsZipFile getScripexbooktype(string tcScripcode)
        {
            throw new NotImplementedException();
        }
    }
}
