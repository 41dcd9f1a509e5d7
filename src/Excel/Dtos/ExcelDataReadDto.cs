/*
 * Holds the result of reading one sheet: the typed data rows, error text for each row keyed by its
 * 1-based sheet row, and a map from each column key to its caption. AddAndUpMessage appends to a
 * row's existing message, so several bad cells on one row join into a single string.
 */
using Saas.Excel.Share;
using System;
using System.Collections.Generic;

namespace Saas.Excel.Dtos
{
    public class ExcelDataReadDto<T> where T : IExcelRow
    {
        /// <param name="row">数据行的真实行(非下标)</param>
        public virtual void AddAndUpMessage(int row, string erMessage)
        {
            // For example, two failing cells on row 5 give "A…;B…;" under key 5.
            if (ErroMessage.TryGetValue(row, out string message))
            {
                ErroMessage[row] = message + erMessage;
                return;
            }
            ErroMessage.Add(row, erMessage);
        }

        /// <summary>
        /// Key Row
        /// </summary>
        public virtual Dictionary<int, string> ErroMessage { get; set; } = new Dictionary<int, string>();
        /// <summary>
        /// 数据
        /// </summary>
        public virtual List<T> Datas { get; set; } = new List<T>();
        /// <summary>
        /// 键 标题
        /// </summary>
        public virtual Dictionary<string, string> KeyCaptionPairs { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
}
