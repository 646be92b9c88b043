/*
 * Hands one DataTable and a target path to ExcelFactory.ExportData.
 */
using System.Data;
using BLL.Common;

namespace BLL
{
    public class ExportDataGrid
    {
        public void ExportData(DataTable table, string path)
        {
            new ExcelFactory().ExportData(table, path, "", null, null);
        }
    }
}
