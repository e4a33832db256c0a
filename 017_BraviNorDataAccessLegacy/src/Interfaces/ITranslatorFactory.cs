using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using BraviNor.DataAccess.Legacy.Transaction.Translator;

namespace BraviNor.DataAccess.Legacy.Interfaces
{
    /// <summary>
    /// Provides a factory for creating <see cref="IActivityItemTranslator"/>s.
    /// </summary>
    public interface ITranslatorFactory
    {
        /// <summary>
        /// Builds an <see cref="IActivityItemTranslator"/> specific for the current activity <paramref name="activity"/> provided.
        /// </summary>
        IActivityItemTranslator BuildTranslator(ActivityItem<BaseLegacyTransaction> activity);
    }
}
