/*
 * Refreshes asynchronously and returns a boolean. backgroundRefreshing defaults to false.
 */
using System.Threading.Tasks;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IRefreshTarget
    {
        Task<bool> Refresh(bool backgroundRefreshing = false);
    }
}
