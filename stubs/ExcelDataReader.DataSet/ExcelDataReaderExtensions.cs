// Stand-in for the package ExcelDataReader.DataSet, which the registry does not serve. It holds
// only the member the library calls, AsDataSet, written from what ExcelDataRead expects of it.
using System;
using System.Data;

namespace ExcelDataReader
{
    public static class ExcelDataReaderExtensions
    {
        /// <summary>
        /// One DataTable per sheet, in order; every sheet row becomes a DataRow, columns are named
        /// Column0, Column1, … by position and empty cells hold DBNull.Value.
        /// </summary>
        public static DataSet AsDataSet(this IExcelDataReader reader)
        {
            var dataSet = new DataSet();
            do
            {
                var table = new DataTable(reader.Name);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add("Column" + i, typeof(object));
                }
                while (reader.Read())
                {
                    var row = table.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row[i] = reader.GetValue(i) ?? DBNull.Value;
                    }
                    table.Rows.Add(row);
                }
                dataSet.Tables.Add(table);
            } while (reader.NextResult());
            return dataSet;
        }
    }
}
