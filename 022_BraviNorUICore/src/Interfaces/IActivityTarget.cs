/*
 * Maps a transaction to its navigation path string.
 */
using BraviNor.Model.Transaction;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IActivityTarget
    {
        string GetNavigationPath(TransactionBase transaction);
    }
}
