/*
 * Read-only contract for a view item, exposing its id, creation time and transaction state.
 */
using System;
using BraviNor.Model.Transaction;

namespace BraviNor.UI.Core
{
    public interface IViewComponent
    {
        string Id { get; }
        DateTime Created { get; }
        TransactionState State { get; }
    }
}
