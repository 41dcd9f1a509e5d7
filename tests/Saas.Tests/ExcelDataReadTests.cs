/*
 * Builds small one-sheet workbooks in memory with NPOI, in both xlsx and xls form. Each workbook
 * is read through the IExcelDataRead resolved from one SaasExcelDataModule bootstrapper that all
 * tests share. Every sheet follows the same layout: row one holds property keys matched in any
 * case, row two holds captions, and later rows hold data. The tests check typed conversion, row
 * numbers, the key-to-caption map, and joined conversion messages. They also check that sheets
 * without data rows or with repeated keys are refused.
 */
using Abp;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Saas.Excel.Reader;
using Saas.Excel.Share;
using Saas.ExcelDataReader;
using System;
using System.IO;
using Xunit;

namespace Saas.Tests
{
    public class ExcelDataReadTests
    {
        public class Item : IExcelRow
        {
            public int RowIndex { get; set; }
            public string Name { get; set; }
            public decimal? Price { get; set; }
            public int Quantity { get; set; }
        }

        private static readonly AbpBootstrapper Bootstrapper = Start();

        private static AbpBootstrapper Start()
        {
            var bootstrapper = AbpBootstrapper.Create<SaasExcelDataModule>();
            bootstrapper.Initialize();
            return bootstrapper;
        }

        private static IExcelDataRead Reader => Bootstrapper.IocManager.Resolve<IExcelDataRead>();

        /// <summary>
        /// Writes one sheet, a row of cells each; null leaves the cell empty.
        /// </summary>
        private static MemoryStream Workbook(IWorkbook workbook, params object[][] rows)
        {
            var sheet = workbook.CreateSheet("Sheet1");
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    // Only double and string values create a cell, so null leaves a gap; numbers
                    // must be passed as double, such as 3.0, or they are skipped.
                    if (rows[r][c] is double number) row.CreateCell(c).SetCellValue(number);
                    else if (rows[r][c] is string text) row.CreateCell(c).SetCellValue(text);
                }
            }
            var stream = new MemoryStream();
            // The true argument keeps the MemoryStream open after writing so it can be rewound and
            // read.
            workbook.Write(stream, true);
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public void Reads_typed_rows_from_xlsx()
        {
            // The third column has no key, so its values are ignored and only three keys yield
            // caption pairs.
            var result = Reader.ExcelReaderSheet1<Item>(Workbook(new XSSFWorkbook(),
                new object[] { "name", "PRICE", null, "quantity" },
                new object[] { "名称", "价格", "备注", "数量" },
                new object[] { "Apple", 1.5, "x", 3.0 },
                new object[] { "Pear", null, "y", 7.0 }));

            Assert.Equal(2, result.Datas.Count);
            // RowIndex 3 is the third sheet row, counted from one after the key and caption rows;
            // Pear's empty Price cell gives null, not an error.
            Assert.Equal((3, "Apple", (decimal?)1.5m, 3), (result.Datas[0].RowIndex, result.Datas[0].Name, result.Datas[0].Price, result.Datas[0].Quantity));
            Assert.Equal((4, "Pear", (decimal?)null, 7), (result.Datas[1].RowIndex, result.Datas[1].Name, result.Datas[1].Price, result.Datas[1].Quantity));
            Assert.Empty(result.ErroMessage);
            Assert.Equal(3, result.KeyCaptionPairs.Count);
            Assert.Equal("价格", result.KeyCaptionPairs["Price"]);
        }

        [Fact]
        public void Joins_messages_for_cells_that_do_not_convert()
        {
            var result = Reader.ExcelReaderSheet1<Item>(Workbook(new XSSFWorkbook(),
                new object[] { "Name", "Price", "Quantity" },
                new object[] { "名称", "价格", "数量" },
                new object[] { "Apple", 2.0, 1.0 },
                new object[] { "Pear", "cheap", "many" }));

            // For each cell that fails to convert, the row's message adds that column's caption
            // plus a fixed text ending in a semicolon, in column order. The row is still returned,
            // with Name filled.
            Assert.Equal("价格填入信息格式不正确;数量填入信息格式不正确;", Assert.Single(result.ErroMessage, e => e.Key == 4).Value);
            Assert.Equal("Pear", result.Datas[1].Name);
        }

        [Fact]
        public void Refuses_a_sheet_without_data_rows()
        {
            // Only key and caption rows are present, and the reader throws a plain Exception.
            var error = Assert.Throws<Exception>(() => Reader.ExcelReaderSheet1<Item>(Workbook(new XSSFWorkbook(),
                new object[] { "Name" },
                new object[] { "名称" })));

            Assert.Equal("Excel非模板格式,请修正!", error.Message);
        }

        [Fact]
        public void Rejects_a_key_repeated_in_any_case()
        {
            // Name and name differ only in case, so they count as the same key.
            Assert.Throws<ArgumentException>(() => Reader.ExcelReaderSheet1<Item>(Workbook(new XSSFWorkbook(),
                new object[] { "Name", "name" },
                new object[] { "名称", "名称" },
                new object[] { "Apple", "Pear" })));
        }

        [Fact]
        public void Module_serves_one_reader_that_reads_xls()
        {
            Assert.Same(Reader, Reader);

            // HSSFWorkbook writes the binary xls format; Price has no column, so it stays unset.
            var result = Reader.ExcelReaderSheet1<Item>(Workbook(new HSSFWorkbook(),
                new object[] { "Name", "Quantity" },
                new object[] { "名称", "数量" },
                new object[] { "Apple", 4.0 }));

            Assert.Equal(("Apple", 4), (result.Datas[0].Name, result.Datas[0].Quantity));
        }
    }
}
