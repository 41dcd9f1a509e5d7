/*
 * Starts an ABP bootstrapper for SaasExcelDataModule and resolves IExcelDataRead from its
 * container. It passes the file named by the first argument to ExcelReaderSheet1, then prints each
 * parsed ProductRow followed by each error message.
 */
using Abp;
using Saas.Excel.Reader;
using Saas.Excel.Share;
using Saas.ExcelDataReader;
using System;
using System.IO;

namespace ExcelImport
{
    /// <summary>
    /// 导入行: row one of the sheet holds the keys Name, Price, Quantity in any case.
    /// </summary>
    public class ProductRow : IExcelRow
    {
        /// <summary>
        /// The reader fills this with the sheet row number; in the tests, the first data row under
        /// the key and caption rows gets 3.
        /// </summary>
        public int RowIndex { get; set; }
        public string Name { get; set; }
        public decimal? Price { get; set; }
        public int Quantity { get; set; }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var bootstrapper = AbpBootstrapper.Create<SaasExcelDataModule>())
            {
                // Initialize fills the container, so it must run before Resolve.
                bootstrapper.Initialize();
                var reader = bootstrapper.IocManager.Resolve<IExcelDataRead>();
                // A file path must be given as the first argument.
                using (var stream = File.OpenRead(args[0]))
                {
                    var result = reader.ExcelReaderSheet1<ProductRow>(stream);
                    foreach (var row in result.Datas)
                    {
                        Console.WriteLine($"Row {row.RowIndex}: Name={row.Name}, Price={row.Price}, Quantity={row.Quantity}");
                    }
                    // Each message is keyed by the same row number that RowIndex carries.
                    foreach (var message in result.ErroMessage)
                    {
                        Console.WriteLine($"Row {message.Key}: {message.Value}");
                    }
                }
            }
        }
    }
}
