/*
 * Converts one legacy activity envelope into a portable TransactionBase, and ITranslatorFactory
 * picks an implementation for each activity.
 */
using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using BraviNor.Model.Transaction;

namespace BraviNor.DataAccess.Legacy.Transaction.Translator
{
    public interface IActivityItemTranslator
    {
        TransactionBase TranslateActivityItem(ActivityItem<BaseLegacyTransaction> activityItem);
    }
}
