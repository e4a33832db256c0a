/*
 * Minimal contract exposing only the currently selected company.
 */
using BraviNor.Model;

namespace BraviNor.Core.Interfaces
{
    public interface IApplicationStateProvider
    {
        Company SelectedCompany { get; }
    }
}
