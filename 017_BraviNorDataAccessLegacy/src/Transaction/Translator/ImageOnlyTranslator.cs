/*
 * Maps an image-only activity item into an ImageOnlyTransaction that carries the shared envelope
 * fields plus at most one linked party resource; unlike the ledger translators it sets no
 * correlation id or error messages.
 */
using System;
using BraviNor.DataAccess.Legacy.LegacyModel;
using BraviNor.DataAccess.Legacy.LegacyModel.Transaction;
using BraviNor.Model.Transaction;

namespace BraviNor.DataAccess.Legacy.Transaction.Translator
{
    public class ImageOnlyTranslator : BaseTranslator<ImageOnlyTransaction, LegacyModel.Transaction.ImageOnly>
    {
        /// <summary>
        /// Each call assigns a new GUID as id, so translating the same activity twice gives two
        /// different ids; the other envelope values come from the BaseTranslator resolvers.
        /// </summary>
        protected override ImageOnlyTransaction PerformActivityItemTranslation(ActivityItem<LegacyModel.Transaction.ImageOnly> activityItem)
        {
            // construct base transaction
            var result =
                new ImageOnlyTransaction(id: Guid.NewGuid().ToString(),
                    created: ResolveCreatedDate(activityItem),
                    state: ResolveTransactionState(activityItem),
                    groupIdentifier: ResolveGroupIdentifier(activityItem),
                    imageFileName: ResolveImageFileName(activityItem),
                    posted: ResolvePostedDate(activityItem));

            // in theory should only ever be this or the customer or the supplier property that should be established
            if (activityItem.Payload.BankAccount != null)
            {
                // Because of the else-if chain, a bank account takes precedence over a customer
                // and a customer over a supplier, so lower-priority ones are dropped when several
                // are set.
                result.BankAccount = ResolveBankAccountResource(activityItem.Payload.BankAccount);
            }
            else if (activityItem.Payload.Customer != null)
            {
                result.Customer = ResolveCodedResource<BraviNor.Model.Resource.Customer>(activityItem.Payload.Customer);
            }
            else if (activityItem.Payload.Supplier != null)
            {
                result.Supplier = ResolveCodedResource<BraviNor.Model.Resource.Supplier>(activityItem.Payload.Supplier);
            }

            // return the mapped transaction
            return result;
        }
    }
}
