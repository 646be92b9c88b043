/*
 * Reads a DataRow column with defaults: a missing column or DBNull gives DateTime.MinValue or 0
 * instead of throwing.
 */
using System;
using System.Data;

namespace BLL
{
    public static class BLLConverter
    {
        public static DateTime GetDateTime(DataRow row, string column)
            => row.Table.Columns.Contains(column) && !row.IsNull(column) ? Convert.ToDateTime(row[column]) : DateTime.MinValue;

        public static double GetDouble(DataRow row, string column)
            => row.Table.Columns.Contains(column) && !row.IsNull(column) ? Convert.ToDouble(row[column]) : 0;
    }
}
