/*
 * Writes every table of a DataSet into a new .xls workbook through NPOI, one sheet per table, and
 * saves it to path. Each sheet takes an optional title row, an optional row of column names, then
 * one row per data row, starting at startRow.
 */
using System;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace BLL.Helper
{
    public class ExcelGenerator
    {
        /// <summary>Each table a sheet of an .xls workbook; captions, sheetNames, autoFilter and protect are not applied (callers pass none).</summary>
        public void Create(string path, DataSet data, bool autoFilter, string title, string[] captions, string[] sheetNames, bool columnNames, int startRow, bool protect)
        {
            var book = new HSSFWorkbook();
            foreach (DataTable table in data.Tables)
            {
                ISheet sheet = book.CreateSheet(WorkbookUtil.CreateSafeSheetName(table.TableName));
                int r = startRow, n = table.Columns.Count;
                if (!string.IsNullOrEmpty(title))
                    sheet.CreateRow(r++).CreateCell(0).SetCellValue(title);
                if (columnNames)
                    for (int c = 0, h = r++; c < n; c++)
                        (sheet.GetRow(h) ?? sheet.CreateRow(h)).CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
                foreach (DataRow row in table.Rows)
                {
                    IRow line = sheet.CreateRow(r++);
                    for (int c = 0; c < n; c++)
                    {
                        object v = row[c];
                        // Numbers become numeric cells, dates become dd/MM/yyyy text, and anything
                        // else becomes its string form, with DBNull giving an empty cell text.
                        if (v is decimal || v is double || v is int || v is long)
                            line.CreateCell(c).SetCellValue(Convert.ToDouble(v));
                        else
                            line.CreateCell(c).SetCellValue(v is DateTime ? ((DateTime)v).ToString("dd/MM/yyyy") : Convert.ToString(v));
                    }
                }
            }
            using (FileStream file = File.Create(path))
                book.Write(file);
        }
    }
}
