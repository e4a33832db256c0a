using System.Collections.Generic;
using BraviNor.Model;
using BraviNor.UI.Core.ViewModels.Validation;

namespace BraviNor.UI.Core.Interfaces
{
    /// <summary>
    /// Both methods accept any reference type T, so a filter may be given entities it has no rule
    /// for.
    /// </summary>
    public interface IUIPatternFilter
    {
        //
        // Summary:
        //     Determines whether the provided type is a pattern match.
        //      This is used for automatic environment specific filtering eg Sales vs. Purchase Nominal accounts
        bool IsMatch<T>(T entity) where T : class;

        /// <summary>
        /// Gets the matches.
        /// </summary>
        /// <returns>The matches.</returns>
        /// <param name="entities">Entities.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        IEnumerable<T> GetMatches<T> (IEnumerable<T> entities) where T : class;
    }
}
