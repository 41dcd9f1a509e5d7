/*
 * Marks a row type that receives its 1-based sheet row number.
 */
namespace Saas.Excel.Share
{
    public interface IExcelRow
    {
        int RowIndex { get; set; }
    }
}
