/*
 * Reports whether any cell in the first inner array of the row's Values is non-null and not blank.
 */
using Microsoft.Graph;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace RalreTia.Services.Resource.Provider.Excel.Extensions
{
    internal static class WorkbookTableRowExtensions
    {
        public static bool IsNotEmpty(this WorkbookTableRow row)
        {
            var cells = row.Values[0];
            return cells.Any(cell => cell != null && !string.IsNullOrWhiteSpace(cell?.ToString()));
        }
    }
}
