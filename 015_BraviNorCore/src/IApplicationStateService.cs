/*
 * Contract for reading application state: the menu items, the currently selected company and the
 * current schema name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BraviNor.Model;
using static BraviNor.Model.Schema.RegionalSchema;

namespace BraviNor.Core
{
    public interface IApplicationStateService
    {
        Task<IEnumerable<MenuItem>> GetMenuStateAsync();
        Company SelectedCompany { get; }
        string CurrentSchema { get; }
    }
}
