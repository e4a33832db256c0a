/*
 * Returns the first column in a Graph workbook table column page whose name matches any given
 * name, ignoring case under the invariant culture, or null when none matches. The single-name
 * overload wraps its argument in a list.
 */
using Microsoft.Graph;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalreTia.Services.Resource.Core.Extensions
{
    public static class IWorkbookTableColumnsCollectionPageExtensions
    {
        public static WorkbookTableColumn FindWorkTableColumn(this IWorkbookTableColumnsCollectionPage source, string name)
        {
            return FindWorkTableColumn(source, new List<string> { name });
        }

        public static WorkbookTableColumn FindWorkTableColumn(this IWorkbookTableColumnsCollectionPage source, IEnumerable<string> names)
        {
            return source.FirstOrDefault(s => names.FirstOrDefault(n => s.Name.Equals(n, StringComparison.InvariantCultureIgnoreCase)) != null);
        }
    }
}
