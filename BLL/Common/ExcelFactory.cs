using System.Data;
using BLL.Helper;

namespace BLL.Common
{
    public class ExcelFactory
    {
        /// <summary>Writes the table as one sheet of an .xls workbook at the path, with its column names and the title above them.</summary>
        public void ExportData(DataTable table, string path, string title, string[] captions, string[] sheetNames)
        {
            var data = new DataSet();
            data.Tables.Add(table.Copy());
            new ExcelGenerator().Create(path, data, false, title, captions, sheetNames, true, 0, false);
        }
    }
}
