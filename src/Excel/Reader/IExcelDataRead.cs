/*
 * Contract for reading the first worksheet of an Excel stream into typed rows and per-row errors.
 */
using Saas.Excel.Dtos;
using Saas.Excel.Share;
using System.IO;

namespace Saas.Excel.Reader
{
    public interface IExcelDataRead
    {
        /// <summary>
        /// 使用第一个Sheet值
        /// </summary>
        ExcelDataReadDto<T> ExcelReaderSheet1<T>(Stream stream) where T : IExcelRow;
    }
}
