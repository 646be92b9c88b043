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

        /// <summary>The scrips whose code or name holds tcmainstring.</summary>
        public clsZipFile ScripSearch(string tcmainstring)
        {
            return ToZipFile(GetDataTable("select scripcode, scripname, isin, exchangecode from scripmaster where scripcode ilike :s or scripname ilike :s order by 1",
                Param(":s", "%" + tcmainstring + "%")));
        }

        /// <summary>Adds the exchange/book types of the uploaded file to the scrip, one a line: exchange code|book type.</summary>
        public string Scripexbooktypeadd(string tcScripcode, string tcScripxmlfile)
        {
            int added = 0;
            foreach (string[] field in ReadUpload(tcScripxmlfile))
                added += ExecuteNonQuery("insert into scripbooktype values (:scrip, :exch, :book) on conflict do nothing",
                    Param(":scrip", tcScripcode), Param(":exch", field[0].Trim()), Param(":book", field[1].Trim()));
            return added + " book type(s) added to scrip " + tcScripcode;
        }

        /// <summary>The scrips that have book types, each with them as exchange:book type, comma-separated.</summary>
        public clsZipFile getScripCodedetails(int? vRecordnumber, bool AllRecords, string tcOptionType, out int Count, out string[] RoleButton)
        {
            RoleButton = RoleButtons(tcOptionType, "Scrip Exchange Book Type");
            return PagedLoad(GetDataTable("select b.scripcode, s.scripname, string_agg(b.exchangecode || ':' || b.booktype, ',' order by b.exchangecode, b.booktype) booktypes " +
                "from scripbooktype b left join scripmaster s using (scripcode) group by 1, 2 order by 1"), vRecordnumber, AllRecords, out Count);
        }

        public clsZipFile getScripexbooktype(string tcScripcode)
        {
            return ToZipFile(GetDataTable("select exchangecode, booktype from scripbooktype where scripcode = :scrip order by 1, 2", Param(":scrip", tcScripcode)));
        }
    }
}
