/*
 * Reads the first worksheet of an Excel stream into a list of IExcelRow objects. The sheet must
 * follow a template: row one holds column keys, row two holds captions, and data starts on row
 * three. The keys rename the DataTable columns, and ReadTableRow then walks the data rows. For
 * each row, DataRowToObject matches columns to properties of T by name, ignoring case, and
 * converts each cell. The names of properties that fail conversion are turned into per-row
 * messages on the DTO, and every row is still added to Datas.
 */
using ExcelDataReader;
using Saas.Excel.Dtos;
using Saas.Excel.Share;
using System.Data;
using System.IO;
using System.Reflection;
using Abp.Dependency;
using System.Linq;
using System;
using System.Collections.Generic;

namespace Saas.Excel.Reader
{
    /// <summary>
    /// Excel数据
    /// </summary>
    public class ExcelDataRead : IExcelDataRead, ISingletonDependency
    {
        /// <summary>
        /// The reader factory detects the workbook format from the stream, and the reader is
        /// disposed once the table has been read.
        /// </summary>
        public virtual ExcelDataReadDto<T> ExcelReaderSheet1<T>(Stream stream) where T : IExcelRow
        {
            var readDto = new ExcelDataReadDto<T>();
            using (var excelDataReader = ExcelReaderFactory.CreateReader(stream))
            {
                    using (var dataResult = excelDataReader.AsDataSet())
                    {
                        var table = dataResult.Tables[0];//AsDataSet函数中可设置参数进行首行为数据
                        // Fewer than three rows means there is no key row, no caption row, or no
                        // data row.
                        if (table.Rows.Count < 3)
                        {
                            throw new Exception("Excel非模板格式,请修正!");
                        }
                        var keyItemsArray = table.Rows[0].ItemArray;
                        var captionItemsArray = table.Rows[1].ItemArray;
                        for (int i = 0; i < keyItemsArray.Length; i++)
                        {
                            // Columns whose key cell is empty get no entry in KeyCaptionPairs and
                            // keep the name the reader gave them.
                            if (keyItemsArray[i] != DBNull.Value)
                            {
                                var key = keyItemsArray[i].ToString();
                                var caption = captionItemsArray[i] == DBNull.Value ? "" : captionItemsArray[i].ToString();
                                // Dictionary.Add throws on a repeated key, and keys that differ
                                // only in case count as repeats under OrdinalIgnoreCase.
                                readDto.KeyCaptionPairs.Add(key, caption);

                                table.Columns[i].ColumnName = key;
                                table.Columns[i].Caption = caption;
                            }
                        }
                        ReadTableRow<T>(readDto, table);
                    }
            }
            return readDto;
        }

        protected virtual void ReadTableRow<T>(ExcelDataReadDto<T> excelDataReadDto, DataTable table) where T : IExcelRow
        {
            // The loop starts at 2 to skip the key and caption rows.
            for (int j = 2; j < table.Rows.Count; j++)
            {
                var invalidProps = this.DataRowToObject(table.Rows[j], out T data);

                // Converts the zero-based index to the sheet row number, so the first data row, j
                // = 2, becomes row 3.
                data.RowIndex = j + 1;
                if (invalidProps.Count > 0)
                {
                    foreach (var prop in invalidProps)
                    {
                        // The lookup works even when the property name and the sheet key differ in
                        // case, because KeyCaptionPairs ignores case.
                        excelDataReadDto.AddAndUpMessage(data.RowIndex, excelDataReadDto.KeyCaptionPairs[prop] + "填入信息格式不正确;");
                    }

                }
                excelDataReadDto.Datas.Add(data);
            }
        }

        protected virtual List<string> DataRowToObject<T>(DataRow row, out T data) where T : IExcelRow
        {
            var errorColumns = new List<string>();
            // This needs a public parameterless constructor on T, or it throws.
            data = Activator.CreateInstance<T>();
            PropertyInfo[] propertyInfos = typeof(T).GetProperties();

            foreach (DataColumn column in row.Table.Columns)
            {
                var property = propertyInfos.FirstOrDefault(u => u.Name.Equals(column.ColumnName, StringComparison.OrdinalIgnoreCase));
                // Empty cells are skipped, so the property keeps its default value.
                if (property != null && property.CanWrite && row[column.ColumnName] != DBNull.Value)
                {
                    var propType = property.PropertyType;
                    // Convert.ChangeType cannot target a Nullable type, so the underlying type is
                    // used instead.
                    if (property.PropertyType.IsGenericType &&
                        property.PropertyType.GetGenericTypeDefinition().FullName.Contains(typeof(Nullable).ToString())
                        )
                    {
                        propType = Nullable.GetUnderlyingType(property.PropertyType);
                    }

                    try
                    {
                        property.SetValue(data, Convert.ChangeType(row[property.Name], propType), default);
                    }
                    catch (Exception)
                    {
                        // A failed conversion or set only records the property name, and the other
                        // cells of the row are still filled.
                        errorColumns.Add(property.Name);
                    }
                }
            }

            return errorColumns;
        }
    }
}
