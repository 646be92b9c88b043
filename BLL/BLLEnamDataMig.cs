/*
 * Reads an uploaded file into a table whose columns depend on the selected angle, trims each
 * field, and hands the table to ToZipFile.
 */
using System.Data;
using System.Linq;
using Model;

namespace BLL
{
    public class BLLEnamDataMig : bllBase
    {
        public BLLEnamDataMig(modUser user) : base(user)
        {
        }

        /// <summary>
        /// The index is the angle minus one, so angle 1 gives code and name and angle 3 gives code,
        /// scrip and quantity. Any angle outside 1–3 throws IndexOutOfRangeException.
        /// </summary>
        static readonly string[][] Angles = { new[] { "clientcode", "clientname" }, new[] { "clientcode", "amount" }, new[] { "clientcode", "scripcode", "quantity" } };

        /// <summary>The file's rows by angle: 1 clients, 2 ledger balances, 3 holdings.</summary>
        public clsZipFile getEnamDetails(int tnAngleSelection, string Filename)
        {
            var table = new DataTable("Table");
            string[] columns = Angles[tnAngleSelection - 1];
            foreach (string column in columns)
                table.Columns.Add(column);
            foreach (string[] line in ReadUpload(Filename))
                table.Rows.Add(line.Take(columns.Length).Select(v => (object)v.Trim()).ToArray());
            return ToZipFile(table);
        }
    }
}
